/*
 * Shows or hides a held network manager object by setting its active state.
 */
using UnityEngine;

public class NetworkManagerController : MonoBehaviour {

	GameController 	gc;
	GameObject nmGO;

	void Awake () {
	}

	public void	DisableNetworkManger() {
		nmGO.SetActive( false );
	}

	public void	EnableNetworkManger() {
		nmGO.SetActive( true );
	}
}
