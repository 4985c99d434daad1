/*
 * Holds an inspector-set QA window prefab and a parent GameObject, with no behaviour of its own.
 */
using UnityEngine;

public class QATool : MonoBehaviour
{
    [SerializeField]
    QAWindow WindowPrefab;

    [SerializeField]
    GameObject WindowParent;
}
