/*
 * Spins the skybox material by adding rotateSpeed degrees per second to its _Rotation, wrapped
 * into 0 to 360 by Mathf.Repeat; pressing C also makes it the active skybox.
 */
using UnityEngine;

public class RotateSkybox : MonoBehaviour
{
    // 回転スピード
    [Range(0.01f, 10f)] public float rotateSpeed;

    // スカイボックスのマテリアルをUITEST内で使用しているスカイマテリアルに変更
    public Material sky;

    private float rotationRepeatValue;

    // Update is called once per frame
    private void Update()
    {
        rotationRepeatValue = Mathf.Repeat(sky.GetFloat("_Rotation") + rotateSpeed * Time.deltaTime, 360);

        sky.SetFloat("_Rotation", rotationRepeatValue);

        if (!Input.anyKey) {
            return;
        }

        //UITEST用（Cでスカイマテリアルを変更していれば回る）
        if (Input.GetKeyDown(KeyCode.C)) {
            RenderSettings.skybox = sky;
        }
    }
}
