/*
 * Drives the car scene through the host's text commands (touch, tilt, press, spin, ground, enter)
 * and reads back what the car scripts write to wheel colliders, meshes, sounds and labels. Each
 * test calls slide() or sets Input.acceleration before start(), because the control mode in the
 * profile decides which input path steers. Expected values are written as the arithmetic that
 * produces them, so each factor stays visible.
 */
using UnityEngine;
using Xunit;

public class CarTests : EngineTest {

	/// <summary>
	/// Returns the first scene object with that name, so each wheel name must be unique in the Game
	/// scene.
	/// </summary>
	static WheelCollider wheel(string name) { return find<WheelCollider>(name); }

	/// <summary>
	/// Must run before start() when a test expects slide steering; the tilt test also calls it
	/// mid-run to switch modes.
	/// </summary>
	static void slide() { MApplication.instance.profile.controls = BaseProfile.Controls.SLIDE; }

	[Fact]
	public void SlideTurnsTheWheelAndFrontWheelsAndLiftCentresThem() {
		slide();
		start("Game", "touch 400 240", "touch 450 240", "wait 0.04");
		// A drag from x 400 to 450 gives 5/180*30, about 0.833 degrees, after 0.04 s, well below
		// the 15 reached after a second, so the angle ramps rather than jumping.
		Assert.Equal(5f / 180 * 30, wheel("FrontLeft").steerAngle, 3);
		run("wait 1");
		Assert.Equal(15, wheel("FrontLeft").steerAngle, 3);
		Assert.Equal(15, wheel("FrontRight").steerAngle, 3);
		// The steering wheel object turns to -75 degrees about z while the front wheels sit at 15.
		Assert.Equal(0, Quaternion.Angle(find("Wheel").transform.rotation, Quaternion.Euler(0, 0, -75)), 1);
		run("lift", "wait 1");
		Assert.Equal(0, wheel("FrontLeft").steerAngle, 3);
	}

	[Fact]
	public void TiltCountsFromTheStartWithDeadZoneClampAndCube() {
		// The reading before the accelerometer button is taken as zero, so later tilts are
		// measured from x 0.1.
		Input.acceleration = new Vector3(0.1f, 0, 0);
		start("Game", "wait 0.02", "click AccelBtn", "tilt 0.4 0", "wait 1");
		// 0.4 minus the starting 0.1 leaves 0.3, which cubes to 0.027; times 10.97 and 30 that is
		// about 8.885 degrees.
		Assert.Equal(0.3f * 0.3f * 0.3f * 10.97f * 30, wheel("FrontLeft").steerAngle, 3);
		run("tilt 0.104 0", "wait 1");
		// An offset of 0.004 falls inside the dead zone and steers exactly 0.
		Assert.Equal(0f, wheel("FrontLeft").steerAngle);
		run("tilt -0.9 0", "wait 1");
		// -0.9 minus 0.1 is -1.0, which is clamped to -0.45 before cubing, giving about -29.989
		// degrees.
		Assert.Equal(-0.45f * 0.45f * 0.45f * 10.97f * 30, wheel("FrontLeft").steerAngle, 3);
		slide();
		run("tilt 0.4 0", "wait 1");
		// In slide mode tilting no longer steers, so the angle stays at the -29.989 left by the
		// last tilt.
		Assert.Equal(-29.989f, wheel("FrontLeft").steerAngle, 2);
	}

	[Fact]
	public void PedalsDriveBrakeAndReverseAndGearButtonsShift() {
		slide();
		start("Game", "press ThrottleBtn", "wait 0.1");
		// Throttle drives only the rear wheels, with negative torque in forward gear.
		Assert.Equal(-270, wheel("RearLeft").motorTorque, 2);
		Assert.Equal(-270, wheel("RearRight").motorTorque, 2);
		Assert.Equal(0, wheel("FrontLeft").motorTorque);
		Assert.True(find("Smoke").activeSelf);
		Assert.Equal(0.4f, find<AudioSource>("EngineSound").pitch, 3);
		// Moving the pointer off the button counts as letting go of the throttle.
		find("ThrottleBtn").SendMessage("OnMouseExit");
		run("wait 0.04");
		Assert.Equal(0, wheel("RearLeft").motorTorque);
		Assert.False(find("Smoke").activeSelf);
		run("press BrakeBtn");
		foreach (string name in new[] { "FrontLeft", "FrontRight", "RearLeft", "RearRight" }) {
			Assert.Equal(100, wheel(name).brakeTorque);
		}
		run("release BrakeBtn");
		Assert.Equal(0, wheel("RearRight").brakeTorque);
		run("click ReverseBtn", "press ThrottleBtn", "wait 0.1");
		// Reverse flips the sign: 225 against -270 going forward.
		Assert.Equal(225, wheel("RearLeft").motorTorque, 2);
		run("click ReverseBtn", "click GearUpBtn", "wait 0.04");
		Assert.Equal("2", find<tk2dTextMesh>("GearLabel").text);
		// Two downshifts from 2 pass gear 1 and land on R; one upshift from R returns to 1.
		run("click GearDownBtn", "click GearDownBtn");
		Assert.Equal("R", find<tk2dTextMesh>("GearLabel").text);
		run("click GearUpBtn");
		Assert.Equal("1", find<tk2dTextMesh>("GearLabel").text);
	}

	[Fact]
	public void AutomaticBoxShiftsOneGearAStepBetweenItsLimits() {
		slide();
		start("Game", "press ThrottleBtn", "spin RearLeft -500");
		EngineController engine = find<EngineController>("Player");
		// At -500 with the starting factor 2, this is 500*2*5/6000, about 0.833.
		Assert.Equal(500 * 2 * 5 / 6000f, engine.CalcRPMValue(), 3);
		run("wait 0.12");
		// After 0.12 s the box has moved up one step to factor 1.4 (about 0.583), not straight to
		// the top; torque becomes -300*0.95*1.4/2 = -199.5.
		Assert.Equal(500 * 1.4f * 5 / 6000, engine.CalcRPMValue(), 3);
		Assert.Equal(-300 * 0.95f * 1.4f / 2, wheel("RearLeft").motorTorque, 1);
		run("spin RearLeft -2000", "wait 0.1");
		// At -2000 the factor is 1 (about 1.667); dropping back to -300 returns it to 2 (0.5).
		Assert.Equal(2000 * 5 / 6000f, engine.CalcRPMValue(), 3);
		run("spin RearLeft -300", "wait 0.1");
		Assert.Equal(300 * 2 * 5 / 6000f, engine.CalcRPMValue(), 3);
		// With the automatic box off, the factor stays 2 at -500.
		engine.isAutomaticGearBox = false;
		run("spin RearLeft -500", "wait 0.1");
		Assert.Equal(500 * 2 * 5 / 6000f, engine.CalcRPMValue(), 3);
		run("spin RearLeft 3000");
		// Forward wheel spin at 3000 without throttle gives a pitch of 0.2, against 0.4 under
		// throttle.
		Assert.Equal(0.2f, find<AudioSource>("EngineSound").pitch, 3);
	}

	[Fact]
	public void InstrumentsCameraArrowCrashSoundAndOverlay() {
		slide();
		start("Game", "spin RearLeft 200", "wait 2");
		Assert.InRange(Quaternion.Angle(find("Needle").transform.rotation, Quaternion.identity), 26, 35);
		Transform car = find("Player").transform, cam = find("Main Camera").transform, arrow = find("DirectionArrow").transform;
		car.position = new Vector3(5, 0, 0);
		find("AICar").transform.position = new Vector3(15, 0, 0);
		run("wait 0.02");
		// One 0.02 s wait turns the arrow only 3.6 degrees towards the AI car, and two seconds
		// later it is near 90, so the arrow eases round; it rides 3 units above the car.
		Assert.Equal(3.6f, Quaternion.Angle(arrow.rotation, Quaternion.identity), 1);
		Assert.Equal(0, Vector3.Distance(arrow.position, new Vector3(5, 3, 0)), 3);
		// The camera keeps 10 units from the car, sits behind it on negative x and looks straight
		// at it.
		Assert.Equal(10, Vector3.Distance(cam.position, car.position), 2);
		Assert.True(cam.position.x < -3);
		Assert.Equal(0, Vector3.Distance(cam.forward, (car.position - cam.position).normalized), 2);
		run("wait 2");
		Assert.InRange(Quaternion.Angle(arrow.rotation, Quaternion.identity), 85, 90);

		run("enter CrashTrigger Player");
		// The crash trigger plays a sound only when the AI car enters, not the player.
		Assert.False(find<AudioSource>("CrashSound1").isPlaying || find<AudioSource>("CrashSound2").isPlaying);
		run("enter CrashTrigger AICar");
		Assert.True(find<AudioSource>("CrashSound1").isPlaying || find<AudioSource>("CrashSound2").isPlaying);

		// With the overlay on, the engine controller prints its readings, which land in the
		// captured output.
		find<EngineController>("Player").GUIenabled = true;
		run("wait 0.02");
		string shown = output.ToString();
		Assert.Contains("Engine rpm = 200", shown);
		Assert.Contains("Gear ratio = 3", shown);
		Assert.Contains("Gear = 1", shown);
		Assert.Contains("Torque = 0", shown);

		// horizAngle swings the camera round the car at the same 10-unit distance, here to
		// positive z.
		find<CameraController>("Main Camera").horizAngle = 90;
		run("wait 0.02");
		Assert.Equal(10, Vector3.Distance(cam.position, car.position), 2);
		Assert.True(cam.position.z > 3);
	}

	[Fact]
	public void AntiRollBarSpinsDropsMeshesAndPushesGroundedWheels() {
		slide();
		start("Game", "spin FrontLeft 120");
		// A spin of 120 turns the wheel mesh 14.4 degrees about its axle.
		Assert.Equal(14.4f, Quaternion.Angle(find("FrontLeftMesh").transform.localRotation, Quaternion.identity), 1);
		// Grounding the left front wheel at 0.5 lowers its mesh by 0.1 and the right one by 0.2,
		// and gives the body an upward velocity of 0.4.
		run("ground FrontLeft 0.5");
		Assert.Equal(-0.1f, find("FrontLeftMesh").transform.localPosition.y, 3);
		Assert.Equal(-0.2f, find("FrontRightMesh").transform.localPosition.y, 3);
		Assert.Equal(0.4f, find("Player").rigidbody.velocity.y, 3);
		// With the right wheel reference removed, the upward velocity then exceeds 0.6.
		find("Player").GetComponent<AxeStableBar>().wheelRightObject = null;
		run("wait 0.02");
		Assert.True(find("Player").rigidbody.velocity.y > 0.6f);
	}

	[Fact]
	public void JoystickDrivesBrakesReversesAndSpinsTheCar() {
		slide();
		// Set only around start() so the scene load sees it and later tests in the same process do
		// not.
		System.Environment.SetEnvironmentVariable("GAME_JOYSTICK", "1");
		start("Game");
		System.Environment.SetEnvironmentVariable("GAME_JOYSTICK", null);
		GameObject car = find("Player");
		run("touch 400 240", "touch 450 190", "wait 0.06");
		Assert.Equal(15, wheel("FrontLeft").steerAngle, 3);
		// Dragging 50 up and right gives steer 15 and rear torque 0.5*300*0.6*2.5/2 = 112.5.
		Assert.Equal(0.5f * 300 * 0.6f * 2.5f / 2, wheel("RearLeft").motorTorque, 2);
		Vector3 spin = car.rigidbody.angularVelocity;
		// The joystick also rolls the body: negative x and positive z angular velocity, with no
		// yaw.
		Assert.True(spin.x < 0 && spin.z > 0 && Mathf.Abs(spin.y) < 0.001f);
		run("spin RearLeft -100");
		// A rear wheel turning backwards while driving forward brings in the front brakes at 50.
		Assert.Equal(50, wheel("FrontRight").brakeTorque);
		run("touch 450 290", "wait 0.06");
		Assert.Equal(0, wheel("FrontRight").brakeTorque);
		// Dragging down reverses: the brakes release and torque becomes -(0.5*300*0.8*3/2), which
		// is -180.
		Assert.Equal(-0.5f * 300 * 0.8f * 3 / 2, wheel("RearLeft").motorTorque, 2);
		run("lift");
		spin = car.rigidbody.angularVelocity;
		run("wait 0.06");
		Assert.Equal(0, wheel("RearLeft").motorTorque);
		Assert.Equal(0, wheel("FrontLeft").steerAngle);
		// Lifting clears torque and steering and adds no more spin, so angular velocity is
		// unchanged over 0.06 s.
		Assert.Equal(spin, car.rigidbody.angularVelocity);
	}
}
