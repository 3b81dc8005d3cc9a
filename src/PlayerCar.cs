/*
 * Drives one race car, either player-controlled or AI, with a hand-built arcade physics model on
 * top of a Rigidbody. Start waits one frame, loads the shared waypoint list if it is still empty,
 * initializes components, then sets grip, turn speed, power and top speed from the world type and
 * whether the car is human. While GameManager.count is below 1, each Update first has
 * carPhysicsUpdate turn the current velocity and inputs into engine, grip and steering vectors,
 * and only then reads new input; FixedUpdate applies those vectors. Waypoint progress (point,
 * pointv3, positionPoint, lap) is shared with the waypoint triggers, and resetCar respawns the car
 * on the track.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerCar : MonoBehaviour {
	public GameManager GM;
	public ParticleSystem humo;
	/// <summary>
	/// Static waypoint list shared by every car. It is indexed by point and wraps with modulo in
	/// resetCar.
	/// </summary>
	public static List<Vector3> puntos;
	public bool Human;
	[HideInInspector]
	public float throttle;
	private Vector3 accel;
	private Vector3 velo;
	private Vector3 flatVelo;
	private Vector3 dir;
	private Vector3 flatDir;
	private Vector3 carUp;
	private Vector3 engineForce;
	private Vector3 turnVec;
	private Vector3 imp;
	[HideInInspector]
	public Vector3 relativeVelocity;
	[HideInInspector]
	public Vector3 myRight;
	[HideInInspector]
	public Vector3 carRight;
	private Transform carTransform;
	private Rigidbody carRigidbody;
	private float rev;
	public float power = 300.0f;
	public float maxSpeed = 50.0f;
	public float carGrip = 70.0f;
	public float turnSpeed = 3.0f;
	private float actualTurn;
	private float carMass;
	[HideInInspector]
	public float actualGrip;
	[HideInInspector]
	public float horizontal;
	/// <summary>
	/// Static, so every human car reads the same steering value; sethorizontal writes it and
	/// checkInput copies it into horizontal.
	/// </summary>
	public static float horizontalS;
	private float maxSpeedToTurn;
	public Transform[] wheelTransform = new Transform[4];
	public Transform frontLeftWheel;	///< Front-left wheel transform(must not be a 3D model).
	public Transform frontRightWheel;	///< Front-right wheel transform(must not be a 3D model).
	public Transform rearLeftWheel;	///< Rear-left wheel transform(must not be a 3D model).
	public Transform rearRightWheel;	///< Rear-right wheel transform(must not be a 3D model).
	public Transform LFWheelTransform;
	public Transform RFWheelTransform;
	public float drift;
	private float slideSpeed;
	public float mySpeed;
	/// <summary>
	/// Seconds an AI car has stayed below 0.5 speed; past 5 the car is respawned.
	/// </summary>
	private float atascado;
	/// <summary>
	/// Set to 1 once the car has gone over 20, then counts up while it is below 5; past 1.5 (about
	/// half a second of crawling) the car is respawned.
	/// </summary>
	private float corriendo;
	/// <summary>
	/// Seconds since the last OnTriggerStay; Update respawns the car once it passes 0.5.
	/// </summary>
	private float fueradezona;
	private Vector3 carFwd;
	private Vector3 tempVEC;
	public int point;
	/// <summary>
	/// Race rank key, lap * 1000 + waypoint index, plus a tie-break fraction added by the waypoint
	/// triggers.
	/// </summary>
	public float positionPoint;
	public float wrongway;
	public bool finished;
	public int checkpoint;
	private PlayerAnimController Anim;
	private bool Initialized;
	private float LandMulti;
	public int PositionInRace = 4;
	public Vector3 pointv3 = new Vector3();
	public LayerMask layer;
	private AudioSource aaudio;
	public bool IsGrounded;
	private RaycastHit hit;
	public static float verticalS;
	public float vertical2S;
	public bool motioncontrol;
	public float driftMin = 0.1f;
	public int lap = 1;

	public static string loadedpointsname = string.Empty;

	private float LastDirectMagnitude;
	private float count;
    private Vector3 rotationAmount;
	/// <summary>
	/// Starts above 1 so the first grounded FixedUpdate raycasts for the surface straight away.
	/// </summary>
	private float waitdelay = 10;
	private float deviceAccelerometerSensitivity = 2f;
	private float x;
	private float a;
    public int gear;
    [Range(0,2)]
    public float sonidoTono = 1;
    public float limiteVelocidadY = 10;
    public Vector3 limiteAngulos = new Vector3(20,1000,20);

    float deadZone = 0.001f;

	IEnumerator Start () {
		Initialized = false;
		Anim = GetComponentInChildren<PlayerAnimController>();
        // The rest runs on the next frame, after the other objects' Start methods have run.
        yield return null;
		if (puntos == null)
        {
            GameManager.gamemanager.getlevelpoints();
        }

        LFWheelTransform = frontLeftWheel;
		RFWheelTransform = frontRightWheel;
		Initialize ();
		// Grip and turn speed are always overridden. If envType matches none of the worlds, power
		// and maxSpeed keep their inspector values.
		if (Human) {
			carGrip = 1000;
			turnSpeed = 90;
            if (GM.envType == GameManager.EnvironmentType.World_1)
            {

                maxSpeed = 90;
            power = 900;
            }
            if (GM.envType == GameManager.EnvironmentType.World_2)
            {
                carGrip = 1200;
                maxSpeed = 105;
            power = 1100;
            }
            if (GM.envType == GameManager.EnvironmentType.World_3)
            {
                maxSpeed = 100;
            power = 1050;
            }
            if (GM.envType == GameManager.EnvironmentType.World_4)
            {
                maxSpeed = 100;
            power = 1050;
            }
            if (GM.envType == GameManager.EnvironmentType.World_5)
            {
                maxSpeed = 110;
            power = 1250;
            }
            if (GM.envType == GameManager.EnvironmentType.World_6)
            {
                carGrip = 1300;
                maxSpeed = 120;
            power = 1000;
            }

        }
        else {
            carGrip = 1000;
			turnSpeed = 140;
            if (GM.envType == GameManager.EnvironmentType.World_1)
            {

                maxSpeed = 90;
                power = 900;
            }
            if (GM.envType == GameManager.EnvironmentType.World_2)
            {
                maxSpeed = 95;
                power = 1000;
            }
            if (GM.envType == GameManager.EnvironmentType.World_3)
            {
                carGrip = 1000;
                maxSpeed = 105;
                power = 1000;
            }
            if (GM.envType == GameManager.EnvironmentType.World_4)
            {
                carGrip = 900;
                maxSpeed = 80;
                power = 800;
            }
            if (GM.envType == GameManager.EnvironmentType.World_5)
            {
                carGrip = 1050;
                maxSpeed = 105;
                power = 1000;
            }
            if (GM.envType == GameManager.EnvironmentType.World_6)
            {
                carGrip = 1250;
                maxSpeed = 120;
                power = 1350;
            }

        }
	}
	IEnumerator OnTriggerStay(Collider other)
	{
		// Any trigger contact keeps the off-zone timer at zero.
		fueradezona = 0;
		yield return new WaitForSeconds(0.25f);
	}
	// Initialization method.
	private void Initialize () {
		// Make car components accessible.
		carTransform = transform;
		carRigidbody = GetComponent<Rigidbody>();

		// Set Rigidbody drag.
		carRigidbody.drag = 20.0f;

		carUp = carTransform.up;
		carMass = carRigidbody.mass;
		carFwd = Vector3.forward;
		carRight = Vector3.right;
		// Needs at least three waypoints. The random sideways offset keeps cars from aiming at the
		// same spot.
		pointv3 = puntos[2] + new Vector3(Random.Range(-10,10),0,0);
		setUpWheels();
		//center of mass offset
		carRigidbody.centerOfMass = new Vector3(0, -0.25f, 0);
		aaudio = GetComponent<AudioSource>();
		if (!Human)
		{
			aaudio.spatialBlend = 1;
		}
        
		Initialized = true;
        aaudio.Play();
	}

	/// <summary>
	/// Starts at 6 and counts down once for each car ranked behind. With six cars the leader has
	/// five behind it and gets 1, and the last gets 6; the clamp keeps the result within
	/// 1..allCars.Length.
	/// </summary>
	public int GetCarPosition(PlayerCar[] allCars)
	{
		float miPoint = positionPoint;
		int pos = 6;
		PositionInRace = 1;
		foreach (PlayerCar c in allCars)
		{
		
			if (c.positionPoint < miPoint) {
				pos--;
			}
		}
		pos = Mathf.Clamp(pos,1,allCars.Length);
		return pos;
	}

	void Update () {
		if (Initialized)
		{
			if (carRigidbody == null)
			{
				return;
			}
			if (GameManager.count < 1)
			{
				carPhysicsUpdate();
				if (humo != null)
				{
					if (!Human)
					{
						humo.emissionRate = 3;
					}
					if (IsGrounded)
					{
						// Smoke brightness follows the fraction of top speed; at half of maxSpeed
						// it is mid-grey.
						humo.startColor =  Color.white * (mySpeed/maxSpeed);
					}
					else
					{
						humo.startColor = Color.black;
					}
					if (carRigidbody.velocity.magnitude > 0)
					{
						humo.transform.forward = carRigidbody.velocity;
					}
					humo.startSpeed = mySpeed * 0.75f;
				}
					
				IsGrounded = true;

				if (Human)
				{
					checkInput();

				}
				else
				{
					if (IsGrounded) {
						AIInput();
					}
					else
					{
						horizontal = 0;
					}
				}
				// Stall check: a car that was above 20 and drops below 5 reaches 1.5 after 0.5 s
				// and is respawned.
				if (mySpeed > 20)
				{
					corriendo = 1;
				}
				else if (mySpeed < 5 && corriendo >= 1)
				{
					corriendo += 1 * Time.deltaTime;
					if (corriendo > 1.5f)
					{
						corriendo = 0;
						resetCar();
					}
				}
				fueradezona+= 1 * Time.deltaTime;
				if (fueradezona > 0.5f)
				{
					resetCar();
				}

			}
			else {
				// During the countdown the car aims at two waypoints past the start, so AI cars
				// head that way once released.
				Anim.Speed = 0;
				Anim.Turning = 0f;
				point = GameManager.gamemanager.startPoint;
				pointv3 = puntos[point+2];
			}
			if (finished) {
				throttle = 0;
				// Speed shrinks to 99% each frame until the car stops.
				carRigidbody.velocity *= 0.99f;
			}
			// Roll or pitch beyond limiteAngulos is cut to 75% each frame. normalizeAngle turns
			// Unity's 0..360 angle into a signed one first, so a 350° roll counts as -10°.
			if (Mathf.Abs(normalizeAngle(transform.localEulerAngles.z)) > limiteAngulos.z)
            {
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, normalizeAngle(transform.localEulerAngles.z) * 0.75f);
            }
			if (Mathf.Abs(normalizeAngle(transform.localEulerAngles.x)) > limiteAngulos.x)
            {
                transform.localEulerAngles = new Vector3(normalizeAngle(transform.localEulerAngles.x) * 0.75f, transform.localEulerAngles.y, transform.localEulerAngles.z);
            }
            // Upward speed above limiteVelocidadY is halved, which keeps the car from launching
            // off bumps.
            if (carRigidbody.velocity.y > limiteVelocidadY)
            {
                carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y * 0.5f, carRigidbody.velocity.z);
            }
            

		}
	}
    /// <summary>
    /// Maps any angle into (-180, 180]: 270 becomes -90, and -200 becomes 160.
    /// </summary>
    static float normalizeAngle(float angle) {
        angle %= 360; if (angle > 180) return angle - 360; else if (angle <= -180) return angle + 360; else return angle;
    }
	public void resetCar ()
		{
		// No respawn at the start waypoint during the first 3 seconds of the timer, or in edit
		// mode, or after finishing.
		if (GameManager.gamemanager.startPoint == point) {
			if (Cronometro.tiempo < 3) {
				return;
			}
		}
		if (GameManager.gamemanager.editmode || finished)
		{
			return;
		}
		if (GameManager.gamemanager.ModoDeJuego == GameManager.levelMode.race)
		{
			// Keeps the respawn at least 4 waypoints before the finish; with finishPoint 100 and
			// point 98 the car goes back to 96.
			if (GameManager.gamemanager.finishPoint <= point + 4)
			{
				point = GameManager.gamemanager.finishPoint - 4;
			}
		}
		else if (GameManager.gamemanager.ModoDeJuego == GameManager.levelMode.circuit && lap >= GameManager.gamemanager.laps)
		{
			// On the final circuit lap, a car near the end of the list, or one that has wrapped
			// past the start, is placed 3 waypoints before the end so it can still cross the line.
			bool a = puntos.Count <= Mathf.Floor(positionPoint - (lap * 1000)) + 4;
			bool b = point < 3 && lap > 1;
			if (a || b)
			{
				point = puntos.Count - 3;
			}
		}


		// Rebuilt without the tie-break fraction.
		positionPoint = lap * 1000 + point;
		pointv3 = puntos[point] + new Vector3(Random.Range(-3, 3), 0, Random.Range(-3, 3));
		transform.position = new Vector3 (pointv3.x, pointv3.y + 1, pointv3.z);
		carRigidbody.velocity = new Vector3 (0, 0, 0);
		// Faces two waypoints ahead, with modulo wrapping past the end, and aims the next target
		// there.
		transform.LookAt (puntos [(point + 2) % puntos.Count]);
		pointv3 = puntos[(point+2) % puntos.Count] + new Vector3(Random.Range(-3,3), 0, Random.Range(-3, 3));
		mySpeed = 0;
		corriendo = 0;
		atascado = 0;
		// Resyncs the wrong-way distance so the jump to the new spot is not read as driving
		// backward.
		LastDirectMagnitude = Vector3.Distance (pointv3, transform.position);
	}

	/// <summary>
	/// AI always drives at full throttle.
	/// </summary>
	private void AIInput()
	{
		throttle = 1;
		Vector3 localTarget =  transform.InverseTransformPoint(pointv3);

        // Steers by the target's sideways offset in local space, first clamped to ±(5 - levelnum)
        // and then to ±1. With levelnum 2, a target 2 m to the right gives 1.5, which stays inside
        // ±3 and then becomes 1.
        float d = Mathf.Clamp(localTarget.x * 0.75f, -1 * (5-GameManager.levelnum), 1 * (5 - GameManager.levelnum));
		if (d > 1)
		{
			d = 1;
		}
		else if (d < -1)
		{
			d = -1;
		}
		horizontal = d;
        // A target more than 500 away means the car is lost, so it is respawned.
        if (localTarget.magnitude < 10)
		{
			
		}else if (localTarget.magnitude > 500)
		{
			resetCar();
		}
		if (mySpeed < 0.5f && !finished)
		{
			atascado += 1 * Time.deltaTime;
			if (atascado > 5)
			{
				resetCar();
				atascado = 0;
			}
		}
		else 
		{
			atascado = 0;
		}
		Anim.Speed = throttle;

	}

	void OnCollisionStay(Collision collisionInfo) {
		// Only contact with another car at speed picks a hit animation. Short rays cast from one
		// unit up choose between front (2.8), left (1.8) and right (1.8), in that order.
		if (collisionInfo.gameObject.CompareTag("Player") && mySpeed > 1)
		{
			if (Physics.Raycast(transform.position + Vector3.up, transform.forward, 2.8f) )
			{
				Anim.Hit(collisionInfo.contacts);
			}
			else if (Physics.Raycast(transform.position + Vector3.up, -transform.right, 1.8f) )
			{
				Anim.HitLeft(collisionInfo.contacts);
			}
			else if (Physics.Raycast(transform.position + Vector3.up, transform.right, 1.8f) )
			{
				Anim.HitRight(collisionInfo.contacts);
			}
		}
		else 
		{
			// Any other contact counts as ground.
			IsGrounded = true;
		}

	}
	void OnCollisionExit(Collision collisionInfo) {
		IsGrounded = false;
	}

	// LateUpdate is called after Update and FixedUpdate each frame.
	void LateUpdate () {

		rotateVisualWheels();
		engineSound();
		
	}

	// FixedUpdate is called once every fixed framerate frame.
	void FixedUpdate () {
		// Drives the car only after the countdown.
		if (GameManager.count > 1) {
			return;
		}
		if (IsGrounded) {
			if (mySpeed < maxSpeed) {
				if (Human) {
					// Wrong-way check for the player: a growing distance to the next waypoint for
					// over 1 s raises the warning. A jump of more than 10 means the target
					// changed, so the stored distance is resynced instead.
					float magnitud = Vector3.Distance (PlayerCar.puntos [point + 1], transform.position);
					if (Mathf.Abs(magnitud - LastDirectMagnitude) > 10) {
						LastDirectMagnitude = magnitud;
					}
					if (LastDirectMagnitude >= magnitud)
					{
						count = 0;
					}
					else 
					{
						count += Time.fixedDeltaTime;
					}
					if (count > 0) {
					}
					if (count > 1) {
						GameManager.gamemanager.GoingWrongWay (true);
					} else {
						GameManager.gamemanager.GoingWrongWay (false);
					}
					LastDirectMagnitude = magnitud;
				}
				

				// Roughly once a second, a downward ray sets drag to 0 on the Road tag, and to 0.5
				// on other surfaces or when nothing is hit.
				if (waitdelay > 1) {
					if (Physics.Raycast (transform.position + Vector3.up, Vector3.down, out hit, 3, layer.value)) {
						if (hit.collider.CompareTag ("Road")) {
							LandMulti = 0;
						} else {
							LandMulti = 0.5f;
						}
					} else {
						LandMulti = 0.5f;
					}
					carRigidbody.drag = LandMulti;
					waitdelay = 0;
				}
				waitdelay += Time.fixedDeltaTime;
				// Engine force is applied only below maxSpeed.
				carRigidbody.AddForce (engineForce * Time.fixedDeltaTime);
			}

			//impulse
			if (transform.up.y > 0.7f) {
				carRigidbody.AddForce (imp * Time.deltaTime);
			}
		}

		// Add steering if speed is greater than defined maximum.
		if (mySpeed > maxSpeedToTurn) {
			carRigidbody.AddTorque (turnVec * Time.deltaTime);
		}
		else if (mySpeed < maxSpeedToTurn) {
			return;
		}
	}

	/// <summary>
	/// Wheels are set only if all four are assigned. Otherwise the array keeps its nulls, and
	/// rotateVisualWheels then does nothing.
	/// </summary>
	private void setUpWheels () {
		// Determine if all wheels have been set.
		if (null == frontLeftWheel || null == frontRightWheel || null == rearLeftWheel || null == rearRightWheel) {
			return;
		}
		
		// Add wheels to array.
			wheelTransform = new Transform[4] {frontLeftWheel, rearRightWheel,  frontRightWheel, rearLeftWheel};

	}

	// Car physics.
	private void carPhysicsUpdate () {
		// Works on speed flattened to the ground plane. slideSpeed is the sideways part that the
		// grip impulse cancels.
		if (GameManager.count > 1) {
			return;
		}
		myRight = carTransform.right;
		velo = carRigidbody.velocity;
		tempVEC = new Vector3(velo.x, 0, velo.z);
		flatVelo = tempVEC;
		dir = transform.TransformDirection(carFwd);
		tempVEC = new Vector3(dir.x, 0, dir.z);
		flatDir = Vector3.Normalize(tempVEC);
		relativeVelocity = carTransform.InverseTransformDirection(flatVelo);
		slideSpeed = Vector3.Dot(myRight, flatVelo);
		mySpeed = flatVelo.magnitude;
        
        // rev is negative while rolling backward, and steering is then mirrored so reversing turns
        // the expected way.
        rev = Mathf.Sign(Vector3.Dot(flatVelo, flatDir));
		engineForce = (flatDir * (power * throttle)) * carMass;
		actualTurn = horizontal;
		if (rev < 0.1f && IsGrounded) {
			actualTurn = -actualTurn;
		}
		// The speed factor is capped at 0.05; with maxSpeed 100, a speed of 2 gives 0.02, and any
		// speed from 5 up gives the full 0.05.
		turnVec = Vector3.up * turnSpeed * actualTurn * carMass * 800 * Mathf.Min((mySpeed/maxSpeed),0.05f);
		// Smoothed drift: at 60 fps about 93% of the previous value is kept each frame.
		drift = Mathf.Lerp(Mathf.Abs(horizontal * (mySpeed/maxSpeed)), drift , (1-Time.deltaTime) * 0.95f);
		// Grip blends from 100 at rest to the full value at speed 50. With carGrip 1000, driftMin
		// 0.1 and drift 0.3 the full value is 800.
		actualGrip = Mathf.Lerp(100, carGrip * (1+ driftMin - drift), mySpeed* 0.02f);
		imp = myRight * -slideSpeed * carMass * actualGrip;
	}

	private void slowVelocity () {
		if (GameManager.count < 1) {
			carRigidbody.AddForce(-flatVelo * 0.8f);
		}
	}
	/// <summary>
	/// Writes a static field, so every human car gets the value.
	/// </summary>
	public void sethorizontal(float h)
	{
		horizontalS = h;
	}
	public void setvertical(float v)
	{
		verticalS = v;
	}

	private void checkInput () {
            throttle = verticalS;
            horizontal = horizontalS;
		Anim.Speed = throttle;
        Vector3 localTarget = transform.InverseTransformPoint(pointv3);
        // A target more than 400 away respawns the player.
        if (localTarget.magnitude < 30)
        {

        }
        else if (localTarget.magnitude > 400)
        {
            resetCar();
        }
        
	}

	// Wheel rotation.
	private void rotateVisualWheels () {
		if (wheelTransform [0] == null) {
			return;
		}
		// The accumulated world-z velocity is used as the rotation angle for each wheel.
		x += carRigidbody.velocity.z;
		// Steering animation eases by 0.05 per frame, taking 20 frames to go from 0 to full lock.
		if (a < horizontal) {
			a += 0.05f;
		}
		else if (a > horizontal){
			a -= 0.05f;
		}
		else {
			a = horizontal;
		}
		a = Mathf.Clamp(a,-1,1);
		Anim.Turning = a;
		for (int i = 0; i < wheelTransform.Length; i++) {
			wheelTransform[i].RotateAround(wheelTransform[i].position, wheelTransform[i].right,x);
		}
	}

	private void engineSound()
	{
		if (aaudio == null)
		{
			return;
		}
        // Above top speed the pitch is left as it was.
        if (mySpeed > maxSpeed)
        {
            return;
        }
		gear = 1;
		aaudio.mute = GameManager.mute || Time.timeScale == 0;
		// Each higher band overrides the ones before it and divides by a larger factor, so pitch
		// drops at each shift. With maxSpeed 100 and speed 60 the car is in gear 4: 7.2 / 4 = 1.8,
		// plus 0.5 on the ground gives 2.3, times sonidoTono.
		float power = (mySpeed/maxSpeed)*12;
		aaudio.pitch = power * 2;
		if (mySpeed > maxSpeed/16) {
			aaudio.pitch = power;
			aaudio.pitch *= 2f / 3f;
			gear = 2;
		}
		if (mySpeed > maxSpeed/4) {
			aaudio.pitch = power;
			aaudio.pitch *= 1f / 3f;
			gear = 3;
		}
		if (mySpeed > maxSpeed/2) {
			aaudio.pitch = power;
			aaudio.pitch *= 1f / 4f;
			gear = 4;
		}
		if (mySpeed > maxSpeed/1.41f) {
			aaudio.pitch = power;
			aaudio.pitch *= 1f / 5f;
			gear = 5;
		}
		if (mySpeed > maxSpeed/1.18f) {
			aaudio.pitch = power;
			aaudio.pitch *= 1f / 6f;
			gear = 6;
		}
		if (!IsGrounded) {
			aaudio.pitch += 0.5f;
		}
		aaudio.pitch += 0.5f;
		aaudio.pitch *= sonidoTono;
	}
}
