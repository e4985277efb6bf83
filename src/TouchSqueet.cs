/*
 * Drives a rolling rigidbody ball whose size, mass and spin limit follow a charge held with a
 * button, and which jumps with a strength set by the charge. Update advances the charge state
 * machine. FixedUpdate applies left/right push and torque, refreshes the physical properties and
 * fires a jump when a recent release and a recent collision overlap. Collision callbacks store the
 * averaged contact normal used as the jump direction.
 */
using System;
using UnityEngine;

public class TouchSqueet : MonoBehaviour {
	public static TouchSqueetProperties Properties = TouchSqueetProperties.Load();

	void Update() {
		var timePassed = Time.deltaTime;

		// crash bug fix
		if (Time.timeScale == 0) {
			// FixedUpdate does not run while the time scale is 0, so properties are refreshed here
			// and the charge state is left unchanged.
			AdjustProperties();
			return;
		}

		switch (_chargeState) {
		case ChargeState.Normal:
			HandleCharging(timePassed);
			break;
		case ChargeState.ChargeRelease:
			HandleChargeRelease(timePassed);
			break;
		}
	}

	void FixedUpdate() {
		var timePassed = Time.fixedDeltaTime;

		HandleTorqueAndPush(timePassed);
		AdjustProperties();
		HandleJump(timePassed);
	}

	void HandleTorqueAndPush(float timePassed) {
		float leftRight = 0.0f;
		if (Input.GetKey(KeyCode.LeftArrow))
			leftRight -= 1;
		if (Input.GetKey(KeyCode.RightArrow))
			leftRight += 1;

		var cameraRotation = Camera.main.transform.rotation;
		var rotate = cameraRotation * new Vector3(leftRight, 0, 0);
		var torque = new Vector3(0, 0, -leftRight);

		// Pushes only while below the speed limit or when the push opposes the current x velocity,
		// so the ball can always brake. The force is multiplied by mass so the acceleration does
		// not depend on size.
		if (Mathf.Abs(rigidbody.velocity.x) < Properties.SpeedLimitX ||
			Mathf.Sign(rigidbody.velocity.x) != Mathf.Sign(rotate.x)) {
			rigidbody.AddForce( rotate * Properties.MaxLeftRightPush * rigidbody.mass );
		}

		// With a charge of 0 the torque is MaxTorqueWhenLarge; with a full charge it is
		// MaxTorqueWhenSmall.
		var maxTorque = ( Properties.MaxTorqueWhenSmall +
				(InversedNormalisedCharge() * (Properties.MaxTorqueWhenLarge - Properties.MaxTorqueWhenSmall)));

		rigidbody.AddTorque( torque * maxTorque );
	}

	void AdjustProperties() {
		float normalisedCharge = NormalisedCharge();
		var inverse = 1 - normalisedCharge;

		// At a charge of 0, inverse is 1 and the Large values apply. At full charge the Small
		// values apply; 0.5 lands halfway.
		var size = Properties.SmallSize +
				(inverse * (Properties.LargeSize - Properties.SmallSize));

		transform.localScale = Vector3.one * size;

		rigidbody.mass = ( Properties.SmallMass +
					(inverse * (Properties.LargeMass - Properties.SmallMass)) );

		rigidbody.maxAngularVelocity = ( Properties.RotationLimitWhenSmall +
						(inverse * (Properties.RotationLimitWhenLarge - Properties.RotationLimitWhenSmall)) );
	}

	void HandleCharging(float timePassed) {
		if (Input.GetMouseButton(1) ||
			Input.GetKey(KeyCode.DownArrow) ||
			Input.GetKey(KeyCode.Space)) {
			if (_chargeTime < Properties.TotalChargeTime) {
				_chargeTime += timePassed;
			if (_chargeTime > Properties.TotalChargeTime) {
					_chargeTime = Properties.TotalChargeTime;
				}
			}
			return;
		}

		// Reached only on frames where no charge key is held, so a release is seen once, in the
		// frame the key goes up.
		var released = (Input.GetMouseButtonUp(1) ||
					Input.GetKeyUp(KeyCode.DownArrow) ||
					Input.GetKeyUp(KeyCode.Space));

		if (released) {
			_timeSinceJumpRequested = 0;
			var normalisedCharge = NormalisedCharge();
			_jumpNormalisedCharge = normalisedCharge;
			_chargeTime = 0;
			_chargeState = ChargeState.ChargeRelease;
			// Converts the charge into release time so the charge continues from the same value:
			// with charge 0.5 and a release time of 1, _chargeReleaseTime becomes 0.5 and returns
			// to Normal after about 0.5 seconds.
			SetNormalisedCharge(normalisedCharge);
		}
	}

	void HandleChargeRelease(float timePassed) {
		if (_chargeReleaseTime <= Properties.TotalChargeReleaseTime) {
			_chargeReleaseTime += timePassed;
			if (_chargeReleaseTime > Properties.TotalChargeReleaseTime) {
				_chargeReleaseTime = 0;
				_chargeState = ChargeState.Normal;
			}
		}
	}

	float InversedNormalisedCharge() {
		return 1 - NormalisedCharge();
	}

	float NormalisedCharge() {
		float normalisedCharge = 0;
		switch (_chargeState) {
		case ChargeState.Normal:
			normalisedCharge = _chargeTime / Properties.TotalChargeTime;
			break;
		case ChargeState.ChargeRelease:
			// Falls from the released charge to 0 as _chargeReleaseTime grows toward the total.
			normalisedCharge = (Properties.TotalChargeReleaseTime - _chargeReleaseTime) /
									   Properties.TotalChargeReleaseTime;
			break;
		}
		return normalisedCharge;
	}

	void SetNormalisedCharge(float normalisedCharge) {
		switch (_chargeState) {
		case ChargeState.Normal:
			_chargeTime = normalisedCharge * Properties.TotalChargeTime;
			break;
		case ChargeState.ChargeRelease:
			_chargeReleaseTime = (Properties.TotalChargeReleaseTime - (normalisedCharge * Properties.TotalChargeReleaseTime));
			break;
		}
	}

	void HandleJump(float timePassed) {
		if (CanJump()) {
			Vector3 force = new Vector3(0, 0, 0);

			var up = _jumpNormal;

			// VelocityChange makes the jump ignore mass. The speed runs from MinJumpVelocity at no
			// charge to the sum of both values at full charge.
			force = up * (Properties.MinJumpVelocity + (_jumpNormalisedCharge * Properties.MaxJumpVelocity));

			rigidbody.AddForce(force, ForceMode.VelocityChange);

			string type;
			if (_timeSinceJumpRequested > 0)
				type = "early";
			else if (_timeSinceCollisionDetection > 0)
				type = "late";
			else
				type = "right on";

			print("Jump: norm " + _jumpNormal + ", charge " + string.Format("{0:0.00}", _jumpNormalisedCharge) + ", type: " + type);

			// Pushes the request timer past its window so one release triggers at most one jump.
			_timeSinceJumpRequested = Properties.TimeBeforeCollisionWeCanPrepJump + 1;

			_jumpNormalisedCharge = 0f;
		}
		
		_timeSinceCollisionDetection += timePassed;
		_timeSinceJumpRequested += timePassed;
	}

	public bool CanJump() {
		// A jump needs a contact within the after-collision window, a release within the prepare
		// window and a contact normal. The initial value of 100 for the request timer blocks a
		// jump before any release.
		bool canJump = (_timeSinceCollisionDetection < Properties.TimeAfterCollisionWeCanJump &&
						_timeSinceJumpRequested < Properties.TimeBeforeCollisionWeCanPrepJump &&
						_jumpNormal != Vector3.zero);

		return canJump;
	}

	void DealWithCollision(Collision collision) {
		// Sums all contact normals and normalises the sum; a contact-free collision leaves a zero
		// normal, which CanJump rejects.
		_jumpNormal.x = _jumpNormal.y = _jumpNormal.z = 0f;

		foreach(var contact in collision.contacts) {
			_jumpNormal += contact.normal;
		}

		_jumpNormal.Normalize();

		_timeSinceCollisionDetection = 0;
	}

	void OnCollisionEnter(Collision collision) {

		DealWithCollision(collision);
	}

	void OnCollisionStay(Collision collision) {

		DealWithCollision(collision);
	}

	private enum ChargeState {
		Normal,
		ChargeRelease
	}

	ChargeState _chargeState = ChargeState.Normal;

	float _chargeTime = 0;
	float _chargeReleaseTime = 0;

	float _timeSinceCollisionDetection = 0;
	Vector3 _jumpNormal = new Vector3(0, 0, 0);
	float _timeSinceJumpRequested = 100f;
	float _jumpNormalisedCharge = 0;
}
