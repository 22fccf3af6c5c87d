/*
 * Moves this object to the player's position every physics step. While the camera is in target
 * mode, it also turns the object toward lookAtPos.
 */
using Cinemachine;
using UnityEngine;

/// <summary>
/// ビルボードの子供に設定したスクリプト
/// カメラを参照し、常にカメラに対して正面を向くように制御
/// </summary>
public class ScreenRoot : MonoBehaviour
{
    public Transform lookAtPos;
    public GameObject player;
    public Vector3 offset;
    private CameraController cameraController;
    private float eulerAngleX_stick;

    // Start is called before the first frame update
    void Start()
    {
        cameraController = Camera.main.GetComponent<CameraController>();

        updatePostion();
    }
    void FixedUpdate()
    {

        // The pitch is read every step, but it is only used while the target camera is active.
        eulerAngleX_stick = cameraController.GetEulerAngleX();
        if (cameraController.GetIsTargetCamera())
        {
            LookAtPos();
        }
        updatePostion();
    }

    void updatePostion()
    {
        transform.position = player.transform.position;
    }

    void LookAtPos()
    {
        // The target's height is replaced by the negated camera pitch, so the look direction tilts
        // with the camera rather than following the target's real height.
        Vector3 pos = lookAtPos.position;
        //Positionセットすると勝手に調整入るので、そこから逆算しています。
        pos.y = -eulerAngleX_stick;
        transform.LookAt(pos);
    }
}
