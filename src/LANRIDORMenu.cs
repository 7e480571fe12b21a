/*
 * Declares a MonoBehaviour component that adds no fields or behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class LANRIDORMenu : MonoBehaviour {

	
}
