/*
 * Tracks the snake's health, which starts at 10 in anti-cheat obscured types. Each hit lowers
 * health and shakes the camera along an axis chosen by the snake head's direction. Reaching zero
 * marks the snake dead and passes the death to the GameController. Restart restores full health
 * and clears both death flags.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SnakeHealth : MonoBehaviour
{
	ObscuredInt startingHealth = 10;
	public ObscuredInt currentHealth; 

	public float flashSpeed = 5f;
	public Color flashColour = new Color(1f, 0f, 0f, 0.1f);
	
	public Slider healthSlider;
	public Image damageImage;     
	AudioSource audioSource;            
	public AudioClip damageClip;
	public AudioClip deathClip;

	public ObscuredBool isDead;
	public ObscuredBool isDeadByFalling;

	SnakeHead snakeHead;
	
	public int DeathCameraShakeMode;
	public float DeathCameraShakeDuration = 0.8f;
	public float DeathCameraShakeDistance = 0.3f;
	public float DeathCameraShakeFrequency = 10f;

	public float DeathScreenFlash = 0.6f;
	float DeathScreenFlashOpacity;

	GameController gc;
	
	void Awake ()
	{
		Debug.Log("SnakeHealth Start T:"+Time.time);

		audioSource = GetComponent <AudioSource> ();  		
		snakeHead = GetComponent<SnakeHead>();
		
		// Requires an object tagged GameController in the scene.
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		Restart ();
		
		Debug.Log("SnakeHealth Done T:"+Time.time);
	}

	public void Restart ()
	{
		currentHealth = startingHealth;
		isDead = false;
		isDeadByFalling = false;
	}
	
	
	/// <summary>
	/// Start resets health again after Awake's Restart, so both paths leave health at
	/// startingHealth.
	/// </summary>
	void Start()
	{
		currentHealth = startingHealth;
	}

	
	void Update () 
	{
	}
	
	
	public void TakeDamage (int amount)
	{
		// Once dead, further damage is ignored until Restart, so Death and gc.Death run once per
		// life.
		if (isDead) {
			return;
		}
		
		currentHealth = currentHealth - amount;
		
		// Moving along X uses shake mode 0, and any other direction uses mode 1.
		if((snakeHead.getDirection()==CameraFollow.Directions.X_DEC)||(snakeHead.getDirection()==CameraFollow.Directions.X_INC))
		{
			CameraShake.Instance.Shake(0, DeathCameraShakeDuration,DeathCameraShakeDistance, DeathCameraShakeFrequency);
		}
		else
		{
			CameraShake.Instance.Shake(1, DeathCameraShakeDuration,DeathCameraShakeDistance, DeathCameraShakeFrequency);
		}
		
		DeathScreenFlashOpacity += Time.deltaTime;
		
		// If the player has lost all it's health and the death flag hasn't been set yet...
		if (currentHealth <= 0 && !isDead)
		{
			// ... it should die.
			Death ();
		}
		else
		{
		}
	}
	
	
	/// <summary>
	/// Public so death can be triggered directly; it sets isDead, so later TakeDamage calls return
	/// early.
	/// </summary>
	public void Death ()
	{
		
		isDead = true;
		gc.Death();
	}
	
}
