/*
 * Holds two inspector-assigned arrays of prop objects, front and top, and runs no logic of its
 * own.
 */
using UnityEngine;

public class PropsManager : MonoBehaviour {

    public GameObject[] propsFront;
    public GameObject[] propsTop;

}
