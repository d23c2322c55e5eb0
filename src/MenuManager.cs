/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {	
	
	void	Start() {
		
	}
	
	void Update() {

	}
}
