using System.Collections;
using UnityEngine;

/// <summary>
/// 殴られたり投げられたりした殻を、一定時間後に元の位置へ静止させて戻す
/// </summary>
public class EnemyShell : MonoBehaviour
{
    Vector3 startPos;
    Quaternion startRot;
    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        startPos = transform.position;
        startRot = transform.rotation;
    }

    // HandController から名前で呼ばれる
    IEnumerator ResetPos(float delay)
    {
        yield return new WaitForSeconds(delay);

        transform.parent = null;
        transform.position = startPos;
        transform.rotation = startRot;
        rb.velocity = Vector3.zero;
        Debug.Log("EnemyShell ResetPos");
    }
}
