/*
 * Each frame, keeps only the y and w parts of a rotation looking away from the main camera, so the
 * icon turns only about the vertical axis.
 */
using UnityEngine;

[AddComponentMenu("Scripts/ShieldIcon")]
public class ShieldIcon : MonoBehaviour {
    void Update()
    {
        Quaternion atArmLength = Quaternion.LookRotation(transform.position - Camera.main.transform.position, Vector3.forward);
        atArmLength.x = 0;
        atArmLength.z = 0;
        transform.rotation = atArmLength;
    }
}
