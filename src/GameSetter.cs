/*
 * Holds inspector-set control mode, aim and movement tuning values and exposes them through
 * getters. In Awake it switches on the pointer objects for Pointer mode.
 */
using UnityEngine;

public class GameSetter : MonoBehaviour
{
    public enum ControlMode
    {
        Pointer,
        Gyro,
        KeyboardAndMouse
    }
    public ControlMode controlMode;

    public bool twoPointer;
    public bool ADSMode = true;
    public bool ShakeMode = true;

    public float imageStabilization_Pointer;
    public float gyroSpeed_Pointer;
    public float imageStabilization_Gyro;
    public float gyroSpeed_Gyro;
    public float rotSpeed;
    public float punchSpeed;
    public float punchTime;
    public float returnTime;
    public float runSpeed;
    public float walkSpeed;
    public float jumpPower;

    public GameObject Pointer_Left;
    public GameObject Pointer_Right;
    public GameObject ReticleImg;

    private void Awake()
    {
        // Only Pointer mode changes anything: with twoPointer both the left and right objects are
        // enabled, otherwise only the right. Gyro and KeyboardAndMouse leave the objects as they
        // are in the scene.
        if(controlMode == ControlMode.Pointer)
        {
            if (twoPointer)
            {
                Pointer_Left.SetActive(true);
                Pointer_Right.SetActive(true);
            }
            else
            {
                Pointer_Right.SetActive(true);
            }
        }
    }
    /// <summary>
    /// The getters return the fields unchanged, and the fields are also public, so both routes read
    /// the same values.
    /// </summary>
    public float GetIS_Pointer() { return imageStabilization_Pointer; }
    public float GetGyroSpeed_Pointer() { return gyroSpeed_Pointer; }
    public float GetIS_Gyro() { return imageStabilization_Gyro; }
    public float GetGyroSpeed_Gyro() { return gyroSpeed_Gyro; }
    public float GetRotSpeed() { return rotSpeed; }
    public float GetPunchSpeed() { return punchSpeed; }
    public float GetPunchTime() { return punchTime; }
    public float GetReturnTime() { return returnTime; }
    public float GetRunSpeed() { return runSpeed; }
    public float GetWalkSpeed() { return walkSpeed; }
    public float GetJumpPower() { return jumpPower; }      
}
