/*
 * Tests for level animations driven by trigger contacts: a crane clip player on a bridge trigger,
 * port gates that slide or turn, an Animator-based crane, a fireworks zone and sprite-border
 * tweens. Each test builds its objects in code with the small helpers below. It then advances time
 * with Host.Step or Host.Run and feeds contacts through Host.TriggerEnter and Host.TriggerExit
 * before checking clip, transform or audio state. Vehicle parts are told apart only by the name of
 * their root object, so a "Trailer" root and a "Truck" root get different treatment from the same
 * trigger.
 */
using System.Collections.Generic;
using ParkingGame.Gameplay;
using PortCustoms;
using UnityEngine;
using Xunit;

public class LevelAnimationTests : GameTest
{
	/* A collider two levels under a root named rootName ("Trailer" for a trailer's), on the Vehicle layer. */
	static Collider Part(string rootName, GameObject parent = null)
	{
		GameObject root = new GameObject(rootName);
		// Passing false keeps the new root's local transform as it is instead of preserving its
		// world placement under the parent.
		if (parent != null) root.transform.SetParent(parent.transform, false);
		// The collider sits two levels below the named root, so the object that touches a trigger
		// never carries the "Truck" or "Trailer" name itself.
		GameObject box = Child(Child(root, "Body"), "Box");
		box.layer = LayerMask.NameToLayer("Vehicle");
		return box.AddComponent<BoxCollider>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static Collider Trigger(string name)
	{
		Collider c = new GameObject(name).AddComponent<BoxCollider>();
		c.isTrigger = true;
		return c;
	}

	/// <summary>
	/// Crane clips: "idle" loops over 2 s, and "down" and "up" last 1 s each. The single Step lets
	/// start-up code run, and that is what leaves "idle" playing before any contact.
	/// </summary>
	static Animation Crane()
	{
		Animation crane = new GameObject("DzwigAnim").AddComponent<Animation>();
		crane.AddClip("idle", 2f, WrapMode.Loop);
		crane.AddClip("down", 1f);
		crane.AddClip("up", 1f);
		Trigger("Bridge").gameObject.AddComponent<BridgeTrigger>();
		Host.Step();
		return crane;
	}

	[Fact]
	public void CraneLowersForTheTruckAndRisesBackToIdleWhenItLeaves()
	{
		Animation crane = Crane();
		Collider bridge = GameObject.Find("Bridge").GetComponent<Collider>(), truck = Part("Truck");
		Assert.True(crane.IsPlaying("idle"));

		Host.TriggerEnter(bridge, truck);
		Assert.True(crane.IsPlaying("down"));
		// 1.1 s is just past the 1 s "down" clip, so the exit comes after lowering has finished.
		Host.Run(1.1f);
		Host.TriggerExit(bridge, truck);
		Assert.True(crane.IsPlaying("up"));
		// Another 1.1 s covers the 1 s "up" clip, after which the crane loops "idle" again.
		Host.Run(1.1f);
		Assert.True(crane.IsPlaying("idle"));
	}

	[Fact]
	public void CraneIgnoresTrailersAndDoesNotRiseWhileStillLowering()
	{
		Animation crane = Crane();
		Collider bridge = GameObject.Find("Bridge").GetComponent<Collider>(), truck = Part("Truck"), trailer = Part("Trailer");

		// A root named "Trailer" is ignored, so the crane keeps idling.
		Host.TriggerEnter(bridge, trailer);
		Assert.True(crane.IsPlaying("idle"));
		Host.TriggerEnter(bridge, truck);
		Host.Run(0.5f);
		// The exit comes at 0.5 s, halfway through the 1 s "down" clip. Lowering is not cut short
		// and "up" does not start.
		Host.TriggerExit(bridge, truck);
		Assert.True(crane.IsPlaying("down"));
		Assert.False(crane.IsPlaying("up"));
		Host.Run(0.6f);
		Host.TriggerExit(bridge, trailer);
		// The clip ends at 1.1 s in total and the trailer's exit starts nothing, so no clip plays
		// at all, not even "idle".
		Assert.False(crane.isPlaying);
	}

	/// <summary>
	/// Both gates use the Y axis and an amount of 2. A Position gate ends at local y = 2, and a
	/// Rotation gate ends turned 2 degrees about Y.
	/// </summary>
	static Transform Gate(PortAnimationTransformType type, out Collider trigger)
	{
		AnimationComponent gate = new GameObject("Gate").AddComponent<AnimationComponent>();
		gate.transformType = type;
		gate.axis = PortAnimationAxis.Y;
		gate.amount = 2f;
		trigger = Trigger("GateTrigger");
		trigger.gameObject.AddComponent<UniversalTrigger>().AnimObject = gate.gameObject;
		return gate.transform;
	}

	[Fact]
	public void PortGatesMoveOrTurnForVehiclesAndGoBack()
	{
		Transform barrier = Gate(PortAnimationTransformType.Position, out Collider barrierTrigger);
		Transform gate = Gate(PortAnimationTransformType.Rotation, out Collider gateTrigger);
		Collider truck = Part("Truck"), crate = Trigger("Crate");

		// The crate is a bare trigger with no vehicle root, so it never opens the barrier.
		Host.TriggerEnter(barrierTrigger, crate);
		Host.Run(1.1f);
		Assert.Equal(Vector3.zero, barrier.localPosition);

		Host.TriggerEnter(barrierTrigger, truck);
		Host.TriggerEnter(gateTrigger, truck);
		Host.Run(1.1f);
		Assert.Equal(new Vector3(0, 2, 0), barrier.localPosition);
		// Rotations are compared by angle, with a 0.01-degree tolerance, rather than by exact
		// equality.
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 2, 0), gate.localRotation) < 0.01f);

		Host.TriggerExit(barrierTrigger, truck);
		Host.TriggerExit(gateTrigger, truck);
		Host.Run(1.1f);
		Assert.Equal(Vector3.zero, barrier.localPosition);
		Assert.True(Quaternion.Angle(Quaternion.identity, gate.localRotation) < 0.01f);
	}

	[Fact]
	public void CraneAnimatorGetsIdleAtStartAndReachTriggersOnCall()
	{
		GameObject go = new GameObject("Crane");
		Animator animator = go.AddComponent<Animator>();
		CraneAnimController crane = go.AddComponent<CraneAnimController>();
		// "anim" is a private field, so it is set through reflection before the first frame.
		Host.SetField(crane, "anim", animator);
		// Start-up fires the "Idle" trigger, so it comes first in the recorded list, ahead of the
		// two explicit calls.
		Host.Step();
		crane.Reach_up();
		crane.Reach_down();
		Assert.Equal(new List<int> { Animator.StringToHash("Idle"), Animator.StringToHash("Reach_up"), Animator.StringToHash("Reach_down") },
			animator.firedTriggers);
	}

	static FireworksTrigger Fireworks()
	{
		GameObject go = Trigger("Fireworks").gameObject;
		go.AddComponent<AudioSource>();
		FireworksTrigger fireworks = go.AddComponent<FireworksTrigger>();
		fireworks.rootAnim = Child(go, "Root").transform;
		fireworks.fireworksAnim1 = Child(go, "Rockets1").AddComponent<ParticleSystem>();
		fireworks.fireworksAnim2 = Child(go, "Rockets2").AddComponent<ParticleSystem>();
		// Both clips last 0.5 s, so a single Run(1f) outlasts either sound.
		fireworks.fireworksSounds = new[] { new AudioClip("Bang", 0.5f), new AudioClip("Boom", 0.5f) };
		return fireworks;
	}

	/* A game scene as Unity would hold it: the GameManager, which loads the level (a truck pulling a trailer) on its first frame. */
	static void GameManagerObject()
	{
		GameObject truck = Host.MakePrefab(new GameObject("Truck"));
		Part("Cab", truck).gameObject.AddComponent<Vehicle>();
		Part("Trailer", truck);
		// The key joins "Vehicles/" and the current level's vehicle type, which is where the
		// level's vehicle is loaded from.
		Host.RegisterResource("Vehicles/" + Settings.GameSettings.Instance.levelSettings.VehicleType, truck);
		new GameObject("GameManager").AddComponent<GameManager>();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FireworksGoOffOnTheTrucksFirstEntryOnlyUntilTheLevelLoadsAgain(bool managerFirst)
	{
		// The theory runs once with the manager created before the fireworks and once after, so
		// the result must not depend on creation order.
		if (managerFirst) GameManagerObject();
		FireworksTrigger fireworks = Fireworks();
		if (!managerFirst) GameManagerObject();
		Host.Step();
		Collider zone = fireworks.GetComponent<Collider>(), trailer = GameObject.Find("Trailer").GetComponentInChildren<Collider>();
		Collider truck = GameManager.Instance.Vehicle.GetComponentInChildren<Collider>();
		AudioSource audio = fireworks.GetComponent<AudioSource>();

		Host.TriggerEnter(zone, trailer);
		Assert.False(fireworks.fireworksAnim1.isPlaying || audio.isPlaying);
		Host.TriggerEnter(zone, truck);
		Assert.True(fireworks.fireworksAnim1.isPlaying && fireworks.fireworksAnim2.isPlaying && audio.isPlaying);
		Assert.Contains(audio.clip, fireworks.fireworksSounds);

		Host.Run(1f);
		Host.TriggerExit(zone, truck);
		Host.TriggerEnter(zone, truck);
		// The clip has ended, and a second entry by the same truck plays nothing.
		Assert.False(audio.isPlaying);

		// A level restart stops both particle systems and lets the next truck entry fire again.
		GameManager.Instance.RestartLevel();
		Assert.False(fireworks.fireworksAnim1.isPlaying || fireworks.fireworksAnim2.isPlaying);
		Host.TriggerEnter(zone, truck);
		Assert.True(fireworks.fireworksAnim1.isPlaying && audio.isPlaying);
	}

	static ExBorderAnimation Border(bool pingpong)
	{
		GameObject go = new GameObject("Frame");
		ExBorderAnimation anim = go.AddComponent<ExBorderAnimation>();
		anim.border = Child(go, "Border").AddComponent<exSpriteBorder>();
		anim.scale = !pingpong;
		anim.alpha = true;
		anim.pingpongAnim = pingpong;
		anim.startHeight = 1f;
		anim.endHeight = 3f;
		anim.alphaEnd = 1f;
		Host.Step();
		// timeScale is set to zero after the first frame, so the tweens below can only advance on
		// unscaled time.
		Time.timeScale = 0f;
		return anim;
	}

	[Fact]
	public void BorderTweensHeightAndAlphaOnRealTimeFadesBackAndRewinds()
	{
		ExBorderAnimation anim = Border(false);
		exSpriteBorder border = anim.border;
		Assert.Equal(0f, border.color.a);

		border.gameObject.SetActive(false);
		anim.Play();
		// Play is called while the border is inactive, and height stays at its start value of 1
		// afterwards.
		Host.Run(1f);
		border.gameObject.SetActive(true);
		Assert.Equal(1f, border.height);

		anim.Play();
		Host.Run(0.25f);
		// A quarter second puts the 1-to-3 height tween somewhere in its middle; by 0.6 s it has
		// reached 3.
		Assert.InRange(border.height, 1.5f, 2.5f);
		Host.Run(0.35f);
		Assert.Equal(3f, border.height);
		Assert.Equal(1f, border.color.a);

		anim.PlayReverse();
		Host.Run(0.6f);
		Assert.Equal(0f, border.color.a);

		anim.Play();
		Host.Run(0.25f);
		// Rewinding mid-tween returns height to 1 and alpha to 0, and they stay there.
		anim.Rewind();
		Host.Run(0.5f);
		Assert.Equal(1f, border.height);
		Assert.Equal(0f, border.color.a);
	}

	[Fact]
	public void PingPongFadesBackAndForthUntilRewound()
	{
		ExBorderAnimation anim = Border(true);
		anim.Play();
		int rises = 0;
		float last = 0f;
		for (int i = 0; i < 60; i++)
		{
			Host.Step();
			// Counts upward crossings of alpha 0.5. Exactly two in 60 frames means the ping-pong
			// fade rose twice.
			if (last < 0.5f && anim.border.color.a >= 0.5f) rises++;
			last = anim.border.color.a;
		}
		Assert.Equal(2, rises);

		anim.Rewind();
		Host.Run(1f);
		Assert.Equal(0f, anim.border.color.a);
	}
}
