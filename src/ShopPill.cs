using UnityEngine;

public class ShopPill : MonoBehaviour
{
	GameController	gc;

	public bool			rotate			= true;			//does the pill rotate
	public float		rotateSpeed		= 20.0f;		//how fast does it rotate
	
	// Use this for initialization
	void Awake ()
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	// Update is called once per frame
	void Update ()
	{
		if (rotate)	transform.Rotate(new Vector3(0, rotateSpeed * Time.deltaTime, 0));
	}

	void OnTriggerEnter(Collider other)
	{
		// Only contact with the snake head opens the shop; any other collider is ignored.
		if (other.gameObject == gc.snakeHeadGO)
		{
			gc.OpenInGameShop();
		}
	}
}
