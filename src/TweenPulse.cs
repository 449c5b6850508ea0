/*
 * Empty OnEnable handler; enabling this component runs no code.
 */
using UnityEngine;

public class TweenPulse : MonoBehaviour {
    void OnEnable() {
    }
}
