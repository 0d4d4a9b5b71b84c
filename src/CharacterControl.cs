/*
 * Moves the player around a pivot with a state machine whose current step is the delegate
 * executeState, called once per OnUpdate. Each BeginX step sets up an animation and hands over to
 * X. The steps chain through Idle, Run, Fall and Bored, and the throw runs BeginShoot, Shoot,
 * BeginShoot2, Shoot2 and back to Idle. AnimateTarget, called from OnLateUpdate, reads aim input,
 * twists the hip bone, raycasts the target and spawns the ball in hand. Shoot then throws that
 * ball with a ballistic velocity. The throw is charged to PlayerState only once the shot states
 * are over.
 */
using UnityEngine;

public class CharacterControl : BehaviourBase
{
	private delegate void StateDelegate();

	public Transform playerPivot;
	public float distanceToPivot = 0;
	public Transform playerMesh;
	public Transform huesoCadera;
	public Transform huesoManoDerecha;
	public Transform huesoCabeza;
	public GameObject gameObjectPelota;
	public GameObject[] ballPrefabs;
	public float forwardSpeed;
	public float rotationSpeed;
	public float gravity;
	public float distanceCheckGround;
	public GameObject camaraCinematografica;
	public float timeBeforeBored;

	/// <summary>
	/// Time.time at which the idle wait began; Idle moves to BeginBored after timeBeforeBored
	/// seconds without aiming, and Bored reuses it to space out its random clips.
	/// </summary>
	private float startTimeBeforeBored;
	
	private Animation anim;
	private CharacterController chrCtrl;

	private float horizontalAxis = 0;
	/// <summary>
	/// Used directly as the vertical move per frame while falling: BeginFall zeroes it and Fall
	/// subtracts gravity*deltaTime after every move, so the descent speeds up until the controller
	/// is grounded.
	/// </summary>
	private float tmpJumpPower = 0;

	public string fireButton = "Fire1";

	public float minAimViewportY = 0.2f;

	private bool aimming = false;

	/// <summary>
	/// Start of the current hip-twist blend, where 0 means not started: AnimateTarget stamps
	/// Time.time on first use and puts it back to 0 when a blend is released or finished.
	/// </summary>
	float startTime = 0;

	private bool releaseShoot = false;

	/// <summary>
	/// Hit point from GetTarget while fire is held; Vector3.zero means the ray hit nothing, and on
	/// release that sends the character back to idle instead of throwing.
	/// </summary>
	private Vector3 targetLocked = Vector3.zero;
	
	private float caderaRotY;
	private float caderaRotX;

	/// <summary>
	/// The spawned ball stays parented to the hand until Shoot throws it; the thrown ball then
	/// moves to ballToLook, which keeps mTimeWithoutBall at 0 and so blocks CanShoot while it
	/// exists.
	/// </summary>
	private GameObject ballInHand = null;
	private GameObject ballToLook = null;

	private PlayerState mPlayerState;

	StateDelegate executeState;
	
	TargetGUI targetGUI;

	/// <summary>
	/// Seconds since ballToLook became null (the thrown ball is destroyed 5 s after release);
	/// CanShoot needs it above 0, so a new shot waits at least one frame.
	/// </summary>
	float mTimeWithoutBall;

	private Transform currentBallEffect = null;

	/// <summary>
	/// Highlight found by the last GetTarget hit; AnimateTarget resets it at the start of each call
	/// so that only the current aim point stays lit.
	/// </summary>
	private Highlight mHighlighted;

	public PlayerInput input;
	private bool boredEnabled;

	private const string IDLE_ANIM = "idle";
	private const string RUN_ANIM = "run";

	/// <summary>
	/// An enabled LevelState means normal play, which uses mobile or web input by platform and
	/// allows bored animations; otherwise tutorial input is used and bored animations are off.
	/// </summary>
	void Awake ()
	{
		var levelState = FindObjectOfType(typeof(LevelState)) as LevelState;
		if (levelState != null && levelState.enabled)
		{
			input = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? (PlayerInput)new MobilePlayerInput(fireButton) : new WebPlayerInput(fireButton);
			boredEnabled = true;
		}
		else
		{
			input = new TutorialPlayerInput();
			boredEnabled = false;
		}

		if(shootSounds == null || shootSounds.Length == 0)
		{
			Debug.LogError("Shoot sounds not set: " + this);
		}
		if (ballReboundSounds == null || ballReboundSounds.Length == 0)
		{
			Debug.LogError("Ball Rebound sounds not set: " + this);
		}
	}

	void OnStart ()
	{
		chrCtrl = GetComponent(typeof(CharacterController)) as CharacterController;

		anim = GetComponentInChildren(typeof(Animation)) as Animation;
		executeState = BeginIdle;

		SetTransform();

		var sneaker = FindObjectOfType(typeof(Sneaker)) as Sneaker;
		sneaker.SetStartPos();

		mPlayerState = FindObjectOfType(typeof(PlayerState)) as PlayerState;
		// One shot per ball prefab; the ball index is Length - RemainingShots, e.g. with 3 prefabs
		// the shots use index 0, 1 and 2 in turn.
		mPlayerState.RemainingShots = ballPrefabs.Length;

		targetGUI = FindObjectOfType(typeof(TargetGUI)) as TargetGUI;

		mTimeWithoutBall = 0.0f;

		removeBall = false;
	}

	void OnUpdate ()
	{
		// A destroyed ball compares equal to null in Unity, so the count starts once the thrown
		// ball's 5-second Destroy has run.
		if (ballToLook == null)
		{
			mTimeWithoutBall += Time.deltaTime;
		}
		else
		{
			mTimeWithoutBall = 0.0f;
		}

		if (!LevelState.Inst.Ended)
		{
			horizontalAxis = input.GetMove();
			
			// Skipping the shot states means the ball is removed from PlayerState only after the
			// throw sequence returns to Idle, not while the throw animations still play.
			if(executeState != BeginShoot
			   && executeState != Shoot
			   && executeState != BeginShoot2
			   && executeState != Shoot2)
			{
				CheckRemoveBall();
			}
			executeState();
		}
		else
		{
			// After the level ends the state machine no longer runs; the character just idles and
			// drops any ball still held.
			anim.CrossFade(IDLE_ANIM, 0.5f);
			if (ballInHand != null)
			{
				Destroy(ballInHand);
				ballInHand = null;
			}
		}

		targetGUI.Visible = CanShoot();
	}
	
	void OnLateUpdate()
	{
		if (!LevelState.Inst.Ended)
		{
			// Aim input is handled only in Idle and the first shot states; Run, Fall and Bored
			// ignore fire input.
			if (executeState == Idle || executeState == BeginShoot || executeState == Shoot)
			{
				AnimateTarget();
			}
			// Keeps the root facing the pivot at its own height, so that transform.right is the
			// tangent that Fall moves along.
			Vector3 lookTarget = new Vector3(playerPivot.position.x, transform.position.y, playerPivot.position.z);
			transform.LookAt(lookTarget);

			CheckReboundSound();
		}
	}

	void SetTransform ()
	{
		Vector3 lookTarget = new Vector3(playerPivot.position.x, transform.position.y, playerPivot.position.z);
		transform.LookAt(lookTarget);

		// Projects the position radially onto the circle of radius distanceToPivot: with the pivot
		// at x=0,z=0, the character at (3,y,4) and a distance of 10, the offset is (0.6,0,0.8) and
		// the new position is (6,y,8).
		Vector3 offset = (transform.position - lookTarget);
		offset.Normalize();
		transform.position = (lookTarget + new Vector3(offset.normalized.x * distanceToPivot, 0,
			offset.normalized.z * distanceToPivot));
	}

	public bool IsAimmingZone()
	{
		// Viewport y runs from 0 at the bottom to 1 at the top, so with 0.2 the bottom fifth of
		// the screen does not count as aiming.
		if (Camera.main.ScreenToViewportPoint(input.AimTarget()).y < minAimViewportY)
		{
			return false;
		}

		return true;
	}

	void AnimateTarget ()
	{
		if (mHighlighted != null)
		{
			mHighlighted.Reset();
			mHighlighted = null;
		}

		// Pressing fire starts aiming only when CanShoot is true, which requires the Idle state
		// and a facing mesh.
		if (input.FireDown() && CanShoot())
		{
			aimming = true;
		}

		if (input.Fire() && aimming && CanShoot())
		{
			// Holding fire over the bottom strip cancels the aim and restarts idle.
			if (Camera.main.ScreenToViewportPoint(input.AimTarget()).y < minAimViewportY)
			{
				aimming = false;
				executeState = BeginIdle;
			}
			else
			{
				gameObjectPelota.SetActive(false);
				if (currentBallEffect != null)
				{
					Destroy(currentBallEffect.gameObject);
					currentBallEffect = null;
				}

				// Pointer offsets from screen centre in viewport units, roughly -0.5 to 0.5 with a
				// full-screen camera, used as hip rotation angles.
				caderaRotY = Camera.main.ScreenToViewportPoint(input.AimTarget() - new Vector3( Screen.width / 2 , 0, 0)).x;
				caderaRotX = Camera.main.ScreenToViewportPoint(input.AimTarget() - new Vector3( 0, Screen.height / 2 , 0)).y;

				if (startTime == 0)
					startTime = Time.time;
					
				// Ramps the twist in over 0.15 s; SmoothStep clamps its input, so once perc passes
				// 1 the full angle is applied.
				float perc =  (Time.time - startTime) / 0.15f;
				huesoCadera.Rotate(transform.right, Mathf.SmoothStep(0,-caderaRotX/2,perc));
				huesoCadera.Rotate(transform.up, Mathf.SmoothStep(0,caderaRotY,perc));

				// The target is re-picked every held frame; CreateBall spawns only once, while
				// shot_B or shot_B_aim is playing.
				targetLocked = GetTarget();
				CreateBall();

				aimming = true;
			}
		}
		else if(input.FireUp() && aimming && CanShoot())
		{
			if (aimming)
			{
				CreateBall();
				
				// Nothing was hit, so there is no throw; the spawned ball stays until Idle
				// crossfades back to the idle clip and destroys it.
				if(targetLocked == Vector3.zero)
				{		
					releaseShoot = true;
					aimming = false;
					executeState = BeginIdle;
				}
				else
				{
					aimming = false;
					
					startTime = 0;
					
					releaseShoot = true;
					// Applies the full twist on the release frame, because the timed ramp stops
					// here.
					huesoCadera.Rotate(transform.right, Mathf.SmoothStep(0,-caderaRotX/2,1));
					huesoCadera.Rotate(transform.up, Mathf.SmoothStep(0,caderaRotY,1));				
					
					// CanShoot is checked again because executeState must still be Idle for the
					// hand-over to BeginShoot.
					if (CanShoot())
					{
						executeState = BeginShoot;
					}
					else
					{
						executeState = BeginIdle;
					}
				}
			}
			
		}
		else if (releaseShoot)
		{
			// After a release the twist eases back to zero over 1 s, then releaseShoot and
			// startTime are cleared.
			if (startTime==0)
				startTime = Time.time;
			
			float perc = 	(Time.time - startTime) / 1.0f;		
			if (perc>=1) {
				releaseShoot = false;
				startTime = 0;
			}

			huesoCadera.Rotate(transform.right, Mathf.SmoothStep(-caderaRotX/2,0,perc));
			huesoCadera.Rotate(transform.up, Mathf.SmoothStep(caderaRotY,0,perc));
		}

		targetGUI.Highlight(aimming);
	}

	void CreateBall ()
	{
		if (ballInHand == null)
		{
			// Idle plays shot_B_aim while aiming, so the ball appears in hand as soon as aiming
			// starts.
			if (anim.IsPlaying("shot_B") || anim.IsPlaying("shot_B_aim"))
			{
				if (mPlayerState.RemainingShots > 0)
				{
					int ballIndex = ballPrefabs.Length - mPlayerState.RemainingShots;
                    ballInHand = Instantiate(ballPrefabs[ballIndex], huesoManoDerecha.position, Quaternion.identity) as GameObject;
					ballInHand.transform.parent = huesoManoDerecha;
					ballInHand.rigidbody.isKinematic = true;
				}
				else
				{						
					Debug.LogError("Can't create ball because the player hasn't have remianing shots.");
				}
			}
		}
	}

	public bool IsFacingPivot()
	{
		// A squared difference of 0.001 between unit vectors allows an angle of about 1.8 degrees,
		// since 2 - 2cos θ ≤ 0.001.
		return ((playerMesh.forward - transform.forward).sqrMagnitude <= 0.001f);
	}

	public bool CanShoot()
	{
		// hotControl 0 means no IMGUI control is currently being pressed, so clicking an on-screen
		// button does not also aim.
		return (
			GUIUtility.hotControl == 0
			&& IsFacingPivot()
			&& mPlayerState.CanShot()
			&& executeState == Idle
		    && mTimeWithoutBall > 0.0f);
	}

	public Vector3 GetTarget ()
	{
		Camera cam = Camera.main;
		Ray camRay = cam.ScreenPointToRay(input.AimTarget());
		// Builds a vertical plane through the character, facing the camera's horizontal heading.
		Vector3 headingPlayerPlane = cam.transform.forward;
		headingPlayerPlane.y = 0;
		
		Plane characterPlane = new Plane(headingPlayerPlane.normalized, playerMesh.transform.position);

		float distance;
		if (characterPlane.Raycast(camRay, out distance))
		{	
			// Restarting the ray at that plane skips colliders between the camera and the
			// character.
			camRay.origin = camRay.GetPoint(distance);

			RaycastHit hit;
			// Inverting the Ignore Raycast mask makes the ray hit every other layer.
			int mask = Physics.IgnoreRaycastLayer;
			mask = ~mask;
			if (Physics.Raycast(camRay, out hit, float.PositiveInfinity, mask))
			{
                var target = hit.collider.gameObject;
                mHighlighted = target.GetComponentInChildren<Highlight>();
                if (mHighlighted != null)
                {
                    mHighlighted.SetHighlight(hit.point);
                }
				return hit.point;
			}
            return Vector3.zero;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Solves the launch speed for a fixed elevation angle with v² = g·d² / (2cos²θ·(y0 - yt +
	/// d·tanθ)); the direction's height is then set to d·tanθ. Example: at 10 m on the same height
	/// and 35°, v² = 981 / (2·0.671·7.00) ≈ 104, so v ≈ 10.2 along a 35-degree upward direction.
	/// </summary>
	private Vector3 CalculateBallVelocity(Vector3 target, float angle)
	{
		// Calcular distancia al objetivo sin tener en cuenta Y
		Vector3 direction = target - huesoManoDerecha.position;
		// Flattened so that distanceToTarget is the horizontal distance only.
		direction.y = 0;
		float distanceToTarget = direction.magnitude;

		// Calcular angulo en radianes
		float radians = angle * Mathf.Deg2Rad;

		// Alturas de origen y objetivo
		float ballAbsolutePosY = huesoManoDerecha.position.y;
		float targetAbsolutePosY = target.y;

		// Para no repetir calculos, guardamos los resultados de las operaciones trigonometricas
		float cosValue = Mathf.Cos(radians);
		float tanValue = Mathf.Tan(radians);

		// Calculamos la velocidad inicial (comun para X, Y y Z)
		// (un objetivo por encima de la linea de 35 grados no se alcanza: la pelota se suelta sin velocidad)
		float initialVelocity = Mathf.Sqrt(Mathf.Max(0, (distanceToTarget * distanceToTarget * Physics.gravity.magnitude) / (2 * cosValue * cosValue * (ballAbsolutePosY - targetAbsolutePosY + tanValue * distanceToTarget))));

		// Calculamos la componente Y del vector de velocidad
		direction.y = distanceToTarget * tanValue;

		// El vector final es el producto de la velocidad inicial y el vector de direccion
		return (initialVelocity * direction.normalized);
	}

	public bool IsIdle()
	{
		return (executeState == BeginIdle || executeState == Idle);
	}

	public bool IsRunning()
	{
		return executeState == Run;
	}

	public Vector3 GetPlayerMeshForward()
	{
		return playerMesh.forward;
	}

	void BeginIdle ()
	{
		// Each entry to idle restarts the bored timer; with move input and no aim it goes straight
		// to Run.
		if(horizontalAxis != 0 && !aimming)
        {
            executeState = Run;
		    Quaternion rot = Quaternion.FromToRotation (playerMesh.forward, transform.forward);
		    playerMesh.transform.rotation = Quaternion.Slerp(playerMesh.rotation, rot, 0.5f);
        }
        else
        {
			executeState = Idle;
		}
		startTimeBeforeBored = Time.time;
	}

	void SetUnsetCamaraCinematografica ()
	{
		if(!camaraCinematografica.activeSelf)
		{
			camaraCinematografica.SetActive(true);
			SmoothLookAt lookAt = camaraCinematografica.GetComponent<SmoothLookAt>();
			lookAt.target = ballToLook.transform;
		}
		else
		{
			camaraCinematografica.SetActive(false);
			SmoothLookAt lookAt = camaraCinematografica.GetComponent<SmoothLookAt>();
			lookAt.target = gameObject.transform;
		}
	}

	void Idle ()
	{
		// Turns the mesh back toward the pivot at rotationSpeed while standing.
		playerMesh.transform.rotation = GetRotationTo (playerMesh.transform.rotation, transform.forward);
		if (!aimming)
		{
			if(!anim.IsPlaying(IDLE_ANIM))
			{
				anim.CrossFade(IDLE_ANIM, 0.5f);
				if (ballInHand != null)
				{
					Destroy(ballInHand);
					ballInHand = null;
				}
			}
			else if(anim[IDLE_ANIM].time > 0.7)
			{
				// Once the idle clip is past 0.7 s, the ball is shown again with its effect.
				CheckBallEffect();
				gameObjectPelota.SetActive(true);
				// Bored animations start only in level play, after timeBeforeBored seconds of idle
				// without aiming.
				if (boredEnabled && Time.time - startTimeBeforeBored >= timeBeforeBored)
				{
					executeState = BeginBored;
				}
			}
		}
		else
		{	
			if(!anim.IsPlaying("shot_B_aim"))
			{
				anim.CrossFade("shot_B_aim", 0.1f);
			}

			// Aiming keeps the bored timer from running out.
			startTimeBeforeBored = Time.time;
		}
		if(horizontalAxis != 0 && !aimming)
		{
			executeState = Run;
		}
	}


	void CheckBallEffect ()
	{		
		if (currentBallEffect == null && mPlayerState.RemainingShots > 0)
		{
			int ballIndex = ballPrefabs.Length - mPlayerState.RemainingShots;
			// Copies the "ballEffect" child of the next ball prefab onto the displayed ball, so it
			// previews the next shot.
			Transform effectPrefab = ballPrefabs[ballIndex].transform.Find("ballEffect");
			if (effectPrefab != null)
			{
				currentBallEffect = Instantiate(effectPrefab) as Transform;
				currentBallEffect.parent = gameObjectPelota.transform;
				currentBallEffect.localPosition = Vector3.zero;
			}
		}
	}

	void CheckRemoveBall ()
	{
		if (removeBall)
		{
			// Consumes the shot in PlayerState only once, on the first non-shooting frame after
			// the throw.
			mPlayerState.RemoveBall();
			removeBall = false;
		}
	}

	bool removeBall = false;

	public AudioClip[] shootSounds;
	public AudioClip[] ballReboundSounds;
		
	void BeginShoot()
	{
		anim.CrossFade("shot_B", 0.1f);
		executeState = Shoot;
	}

	void Shoot ()
	{
		// Waits until shot_B has finished before releasing the ball.
		if(!anim.IsPlaying("shot_B"))
		{
			if (ballInHand != null)
			{
				removeBall = true;
				// Unparents the ball and hands it to physics so that the launch velocity takes
				// effect.
				ballInHand.rigidbody.isKinematic = false;
				ballInHand.transform.parent = null;
				ballInHand.rigidbody.isKinematic = false;
				ballInHand.rigidbody.velocity = CalculateBallVelocity(targetLocked, 35.0f);				
				ballInHand.rigidbody.angularVelocity = new Vector3(-45, 0, 0);
				Shot shotComp = ballInHand.GetComponent<Shot>();
				if (shotComp != null)
				{
					shotComp.enabled = true;
				}

				// After 5 s the ball is destroyed, ballToLook turns null and mTimeWithoutBall
				// starts counting, which lets CanShoot allow the next shot.
				Destroy(ballInHand, 5.0f);
				ballToLook = ballInHand;
				ballInHand = null;

				if (shootSounds != null && shootSounds.Length > 0)
				{
					// Random.Range with ints excludes the upper bound, so any clip index is valid.
					int index = Random.Range(0, shootSounds.Length);
					AudioManager.Inst.PlayClip(shootSounds[index]);
				}
			}
			else
			{
				Debug.LogError("Shooting without ball!!!!!");
			}

			executeState = BeginShoot2;
		}
	}

	void BeginShoot2()
	{
		anim.Play("shot_B2");
		executeState = Shoot2;
	}

	void Shoot2()
	{
		// Returns once shot_B2 has played for 1 s.
		if (anim["shot_B2"].time >= 1)
		{
			executeState = Idle;
		}
	}

	Quaternion GetRotationTo(Quaternion currentRotation, Vector3 to)
	{
		Quaternion toQuaternion = Quaternion.LookRotation (to);
		// Moves a fraction deltaTime·rotationSpeed of the remaining angle, e.g. a rotationSpeed of
		// 10 at 60 fps covers about a sixth of it each frame.
		return Quaternion.Slerp (currentRotation, toQuaternion,Time.deltaTime * rotationSpeed);
	}
	
	void Run ()
	{
		int direction = 1;

		// Animacion de rotacion de la malla del personaje
		if (horizontalAxis > 0)
        {	
			playerMesh.transform.rotation = GetRotationTo (playerMesh.transform.rotation, transform.right);
        }
		else if (horizontalAxis < 0)
		{
			playerMesh.transform.rotation = GetRotationTo(playerMesh.transform.rotation, -transform.right);
			direction = -1;
		}

		// Correr
		if(!anim.IsPlaying(RUN_ANIM)) // Animacion de correr
		{
			anim.CrossFade(RUN_ANIM, 0.1f);
			if (!input.Fire())
			{
				gameObjectPelota.SetActive(true);
			}
		}

		float offset = horizontalAxis * forwardSpeed * Time.deltaTime;
		// forwardSpeed acts as an angular speed in radians per second around the pivot, and the
		// stick only picks the direction: with forwardSpeed 1 and distanceToPivot 10, the
		// character covers about 10 units per second along the circle.
		float actualAngle = direction * Time.deltaTime * forwardSpeed + Mathf.Atan2(transform.position.z - playerPivot.position.z, transform.position.x - playerPivot.position.x);
		Vector3 finalPosition = new Vector3();
		finalPosition.x = playerPivot.position.x + Mathf.Cos(actualAngle) * distanceToPivot;		
		finalPosition.z = playerPivot.position.z + Mathf.Sin(actualAngle) * distanceToPivot;

		// offset is non-zero exactly when the stick is pushed, assuming forwardSpeed and deltaTime
		// are non-zero.
		if (Mathf.Abs(offset) > 0)
		{
			chrCtrl.Move(finalPosition - transform.position);
		}
		// Si no hay aceleracion, pasamos a Idle
		else if(horizontalAxis == 0)
		{
			executeState = BeginIdle;
		}

		// Comprobamos que estamos sobre el suelo
		if(!StayOnGround())
		{
			executeState = BeginFall;
		}

		CheckBallEffect();
	}
	
	bool StayOnGround()
	{
		RaycastHit hit;
		// Casts down from 0.5 above the feet for distanceCheckGround and snaps the controller onto
		// the hit point; no hit means falling.
		Ray ray = new Ray(transform.position + new Vector3(0, 0.5f, 0), -Vector3.up);

		if (Physics.Raycast(ray, out hit, distanceCheckGround))
		{
			chrCtrl.Move(hit.point - transform.position);

			return true;
		}

		return false;
	}

	void BeginFall()
	{
		if(!anim.IsPlaying(RUN_ANIM))
		{
			anim.CrossFade(RUN_ANIM, 0.3f);
		}
		tmpJumpPower = 0;
		executeState = Fall;
	}
	
	void Fall()
	{
		// Falling keeps the stick's sideways motion along transform.right.
		float offsetX = horizontalAxis * forwardSpeed * Time.deltaTime;
		Vector3 direction = (transform.right * offsetX)  + (Vector3.up * tmpJumpPower);		
		
		chrCtrl.Move(direction);	
		tmpJumpPower -= gravity * Time.deltaTime;		
		
		if(chrCtrl.isGrounded) 
		{
			// On landing it goes back to Run, which drops to BeginIdle if there is no input.
			executeState = Run;
		}
	}

	void BeginBored()
	{
		if(!anim.IsPlaying("turn"))
		{
			anim.CrossFade("turn", 0.1f);
		}

		// Switches to the looping turn_idle once the turn clip is 90% done.
		if(anim["turn"].normalizedTime >= 0.9f)
		{
			anim.CrossFade("turn_idle", 0.5f);
			startTimeBeforeBored = Time.time;
			executeState = Bored;
		}
	}

	void Bored()
	{
		if (Time.time - startTimeBeforeBored > timeBeforeBored) // Animacion de aburrimiento
		{
			if(!anim.IsPlaying("turn_idle_so") && !anim.IsPlaying("turn_idle_hey"))
			{
				// Gives 0 or 1, an even pick between the two clips.
				int rnd = Random.Range(0, 2);
				if(rnd == 0)
					anim.CrossFade("turn_idle_so", 0.1f);
				else
					anim.CrossFade("turn_idle_hey", 0.1f);
			}
		}

		// A bored clip at 90% resets the timer, so the next random clip waits another
		// timeBeforeBored.
		if((anim.IsPlaying("turn_idle_so") && anim["turn_idle_so"].normalizedTime >= 0.9f)
			|| (anim.IsPlaying("turn_idle_hey") && anim["turn_idle_hey"].normalizedTime >= 0.9f))
		{
			startTimeBeforeBored = Time.time;
			anim.CrossFade("turn_idle", 0.1f);
		}
		
		if (input.CancelBored())
		{
			executeState = BeginIdle;
		}
	}

	public PlayerInput GetInput()
	{
		return input;
	}

	public GameObject GetBallPrefab(int index)
	{
		return ballPrefabs[index];
	}

	/// <summary>
	/// Plays a bounce sound when an idle or run loop crosses a set point: 25% and 75% for idle, 50%
	/// for run. Example: with a 0.8 s run clip and dt 0.02, the step is 0.025; current 0.51 gives
	/// last 0.485, which crosses 0.5 and plays the sound.
	/// </summary>
	private void CheckReboundSound()
	{
		if (ballReboundSounds != null && ballReboundSounds.Length > 0)
		{
			AnimationState currentState = null;
			if (anim.IsPlaying(IDLE_ANIM))
			{
				currentState = anim[IDLE_ANIM];
			}
			else if(anim.IsPlaying(RUN_ANIM))
			{
				currentState = anim[RUN_ANIM];
			}
			
			if (currentState != null)
			{
				float currentPercentage = currentState.normalizedTime % 1.0f; // Quitar el > 1
				float lastPercentage = currentPercentage - (Time.deltaTime / currentState.length);
				bool playSound = false;
				if (anim.IsPlaying(IDLE_ANIM))
				{
					if( (lastPercentage <= 0.25f && currentPercentage >= 0.25f)
					   || (lastPercentage <= 0.75f && currentPercentage >= 0.75f))
					{
						playSound = true;
					}
				}
				if(!playSound && anim.IsPlaying(RUN_ANIM))
				{
					if(lastPercentage <= 0.5f && currentPercentage >= 0.5f)
					{
						playSound = true;
					}
				}

				if (playSound)
				{
					int index = Random.Range(0, ballReboundSounds.Length);
					AudioManager.Inst.PlayClipAt(ballReboundSounds[index], gameObjectPelota.transform.position);
				}
			}
		}
	}
}
