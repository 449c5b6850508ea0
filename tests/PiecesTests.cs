/*
 * Builds single game pieces by hand, outside the full game: obstacles, a comet, waypoint and path
 * movers, a mine, a magnet, balloon sound, clouds, parallax, a level module, particles and two UI
 * mesh effects. It then steps the Engine and checks positions, velocities, sounds, colours and
 * vertex positions. Make wires each piece while it is inactive and activates it afterwards. Body
 * gives it a kinematic Rigidbody2D, and Cam adds a main camera where view checks need one. Quad
 * writes glyph-like quads into a VertexHelper for the mesh effect tests. One test, the magnet,
 * plays inside a full game started with StartAfterTutorial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PiecesTests : Play {

	// As a scene builds it: wired while inactive, scripts wake on SetActive(true).
	static GameObject Make(float x, float y, Action<GameObject> wire) {
		var g = new GameObject();
		g.transform.position = new Vector3(x, y, 0);
		// The object is deactivated before wiring, so every field set in the callback is already
		// in place when its scripts wake at the SetActive(true) below.
		g.SetActive(false);
		wire(g);
		g.SetActive(true);
		return g;
	}

	static Rigidbody2D Body(GameObject g) {
		var b = g.AddComponent<Rigidbody2D>();
		// Kinematic, so gravity does not move the piece; only its own script moves it.
		b.isKinematic = true;
		return b;
	}

	static Transform Cam(float y) => Make(0, y, g => {
		// Tagged MainCamera so Camera.main finds it for the view checks.
		g.tag = "MainCamera";
		g.AddComponent<Camera>();
	}).transform;

	// A glyph quad: four vertices, two triangles (six in the stream).
	static void Quad(VertexHelper h, float x, float bottom, float top) {
		int n = h.currentVertCount;
		// The corners go bottom-left, top-left, top-right, bottom-right, and each quad is 8 units
		// wide.
		foreach (var (dx, y) in new[] { (0f, bottom), (0f, top), (8f, top), (8f, bottom) }) {
			h.AddVert(new UIVertex { position = new Vector3(x + dx, y, 0) });
		}
		// In the index stream the two triangles come out as v0 v1 v2 v2 v3 v0, so stream slots 2,
		// 3 and 4 of each quad lie on its right edge.
		h.AddTriangle(n, n + 1, n + 2);
		h.AddTriangle(n + 2, n + 3, n);
	}

	[Fact]
	public void ObstacleMovesTurnsFlipsMixesRotatesAndSparks() {
		Obstacle m = null, x = null;
		ParticleSystem trail = null;
		HingeJoint2D hinge = null;
		Make(0, 10, g => {
			Body(g);
			// A positive x scale of 2 to start; with flipSprite its sign must follow the direction
			// of the x velocity.
			g.transform.localScale = new Vector3(2, 1, 1);
			m = g.AddComponent<Obstacle>();
			m.isMoving = m.isMovingX = m.isMovingY = m.flipSprite = true;
			m.moveSpeedX = 4;
			m.moveSpeedY = 1;
			m.limitLeft = m.limitDown = -1;
			m.limitRight = m.limitUp = 1;
		});
		Make(-3, 0, g => {
			Body(g);
			x = g.AddComponent<Obstacle>();
			x.isMoving = x.isMovingX = x.isMixed = true;
			x.moveSpeedX = 10;
			x.mixedSpeedX = 5;
			x.limitLeft = -3;
			x.limitRight = 3;
			// The particle trail is a child of the mixed-speed obstacle, and its emission rate is
			// read on each new leg.
			trail = new GameObject().AddComponent<ParticleSystem>();
			trail.transform.SetParent(g.transform, false);
		});
		Make(5, 0, g => {
			Body(g);
			g.AddComponent<BoxCollider2D>();
			hinge = g.AddComponent<HingeJoint2D>();
			var r = g.AddComponent<Obstacle>();
			r.isRotator = true;
			r.rotateRadius = 1;
			r.rotateSpeed = 90;
			r.particleCollision = Engine.CreatePrefab("Spark");
		});
		var ball = new GameObject { tag = "Player" };
		// Where the rotator comes after a quarter turn.
		ball.transform.position = new Vector3(7, 0, 0);
		// Zero gravity keeps the ball at (7,0), where the rotator touches it.
		ball.AddComponent<Rigidbody2D>().gravityScale = 0;
		ball.AddComponent<CircleCollider2D>();
		float low = 10, high = 10, last = 0;
		var legs = new List<float>();
		// 1200 steps; the 60th step (i 59) ends the first second.
		for (int i = 0; i < 1200; i++) {
			Engine.Step();
			if (i == 59) {
				// One second: a quarter turn round the placed point, at its radius.
				Assert.Equal(1f, Vector3.Distance(hinge.transform.position, new Vector3(5, 0, 0)), 4);
				Assert.True(Vector3.Distance(hinge.transform.position, new Vector3(6, 0, 0)) < 0.05f);
			}
			// Relative limits 9..11; the sprite faces the way it goes.
			Assert.True(m.GetComponent<Rigidbody2D>().velocity.x * m.transform.localScale.x > 0);
			low = Mathf.Min(low, m.transform.position.y);
			high = Mathf.Max(high, m.transform.position.y);
			float v = x.GetComponent<Rigidbody2D>().velocity.x;
			// A leg starts whenever the x velocity changes sign or starts from zero (last begins
			// at 0), so the very first leg is recorded too.
			if (v * last <= 0 && v != 0) {
				legs.Add(Mathf.Abs(v));
				// Legs after the first are drawn; the trail shows on the mixed speed.
				if (legs.Count > 1) {
					// The trail emits at 5 on a leg run at the mixed speed 5, and at 0 on a leg at
					// 10.
					Assert.Equal(Mathf.Abs(v) == 5 ? 5 : 0, trail.emissionRate);
				}
			}
			last = v;
		}
		// low and high start at 10, so this proves both limits were reached and never passed.
		Assert.Equal((9f, 11f), (low, high));
		Assert.Equal(new[] { 5f, 10 }, legs.Distinct().Order());
		// For each leg from the third on, it must not share the speed of both legs before it, so
		// no three legs in a row run at one speed.
		Assert.DoesNotContain(Enumerable.Range(2, legs.Count - 2), i => legs[i] == legs[i - 1] && legs[i] == legs[i - 2]);
		// The hinge pivots on the placed point (5,0) with anchor (0,1), and its motor runs at the
		// rotate speed of 90 with torque 10000.
		Assert.Equal((new Vector2(0, 1), new Vector2(5, 0), 90f, 10000f), (hinge.anchor, hinge.connectedAnchor, hinge.motor.motorSpeed, hinge.motor.maxMotorTorque));
		// The spark appears at x 6.5, where the two colliders meet between the rotator near x 6
		// and the ball at x 7.
		Assert.True(Vector3.Distance(new Vector3(6.5f, 0, 0), Find("Spark(Clone)").transform.position) < 0.01f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CometCrossesRestartsAndSoundsEachTimeInView() {
		Cam(0);
		AudioSource a = null;
		Transform c = Make(0, 0, g => {
			Body(g);
			g.AddComponent<SpriteRenderer>();
			a = g.AddComponent<AudioSource>();
			var k = g.AddComponent<ObstacleComet>();
			k.startX = -10;
			k.endX = 10;
			k.speed = 10;
			k.audioSource = a;
		}).transform;
		// Starting at x -10 at speed 10, the comet is near -5 after 0.5 s and still out of view,
		// so it makes no sound.
		Engine.Run(0.5f);
		Assert.InRange(c.position.x, -5.5f, -4.5f);
		Assert.False(a.isPlaying);
		// In view from x -2.86.
		Engine.Run(0.3f);
		Assert.True(a.isPlaying);
		a.Stop();
		// The crossing to x 10 takes another 1.2 s before the comet restarts at -10, well inside
		// the 1.5 s allowed.
		Assert.True(WaitFor(() => c.position.x < -9.5f, 1.5f));
		Assert.False(a.isPlaying);
		// 0.8 s after the restart it is back in view near x -2, and the sound plays again.
		Engine.Run(0.8f);
		Assert.True(a.isPlaying);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WaypointsEaseAndWarnPathLoopsMineShakes() {
		Vector2[] at = { new(0, 0), new(4, 0), new(4, 4), new(0, 0) };
		var w = at.Select(v => Make(v.x, v.y, g => g.AddComponent<Animator>()).transform).ToArray();
		Transform o = Make(0, 0, g => {
			var k = g.AddComponent<ObstacleWaypoint>();
			k.waypoints = w;
			k.showsWarning = true;
			k.speed = 4;
			k.easeType = ObstacleWaypoint.EaseType.easeOutSine;
		}).transform;
		Transform p = Make(0, 10, g => {
			var t = g.AddComponent<iTweenPath>();
			t.pathName = "loop";
			t.nodes = new List<Vector3> { new(0, 10, 0), new(2, 10, 0), new(2, 12, 0) };
			g.AddComponent<ObstaclePathSmooth>().timeToLoop = 2;
		}).transform;
		var ends = new[] { Make(10, 0, g => { }).transform, Make(14, 0, g => { }).transform };
		Transform two = Make(10, 0, g => {
			var k = g.AddComponent<ObstacleWaypoint>();
			k.waypoints = ends;
			k.speed = 4;
		}).transform;
		Transform mine = Make(20, 20, g => g.AddComponent<MineShake>()).transform;
		Func<int, bool> warned = i => w[i].GetComponent<Animator>().IsTriggerSet("Show");
		void Near(float x, float y) => Assert.InRange(Vector3.Distance(p.position, new Vector3(x, y, 0)), 0, 0.1f);
		// Mid leg to W1: easeOutSine at 0.71, linear would be 0.5.
		Engine.Run(0.55f);
		Assert.InRange(o.position.x, 2.6f, 3.1f);
		Assert.InRange(two.position.x, 11.9f, 12.4f);
		// At 0.55 s waypoints 1 and 2 have had their Show trigger and waypoint 3 has not yet.
		Assert.True(warned(1) && warned(2) && !warned(3));
		Near(1, 10);
		Engine.Run(1);
		Near(2, 11);
		Assert.InRange(o.position.y, 2.6f, 3.1f);
		// It reached 14 at 1 s and has come back 0.55 s at speed 4, so it is near x 11.8.
		Assert.InRange(two.position.x, 11.6f, 12.1f); // back from the second end
		Engine.Run(1);
		// One loop of 2 s after the first check, the path mover is again at (1,10).
		Near(1, 10);
		Assert.True(warned(3));
		// The last waypoint is the origin, and the mover must land exactly on it within one more
		// second.
		Assert.True(WaitFor(() => o.position == Vector3.zero, 1));
		int shakes = 0;
		bool was = false;
		// 600 steps of 1/60 s make 10 seconds. The mine must stay within 0.071 of its start, and
		// each return to exactly its start after being off counts as one finished shake.
		for (int i = 0; i < 600; i++) {
			Engine.Step();
			Vector3 d = mine.position - new Vector3(20, 20, 0);
			Assert.InRange(d.magnitude, 0, 0.071f);
			if (was && d == Vector3.zero) {
				shakes++;
			}
			was = d != Vector3.zero;
		}
		Assert.InRange(shakes, 2, 10);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MagnetHoldsThePlayerWhileInside() {
		StartAfterTutorial();
		Transform p = PlayerObject.transform;
		GameObject m = Make(p.position.x, p.position.y + 2, g => {
			var c = g.AddComponent<CircleCollider2D>();
			c.isTrigger = true;
			c.radius = 3;
			g.AddComponent<Magnet>();
		});
		// Lifted past it against gravity, pulled back, lifted again: well over 0.25 s.
		Assert.True(WaitFor(() => p.position.y > 3.4f, 1));
		Assert.True(WaitFor(() => p.position.y < 1, 1));
		Assert.True(WaitFor(() => p.position.y > 3.4f, 1));
		// The magnet is moved 20 units aside, out of reach, and after a short settle the player's
		// x velocity must stay constant.
		m.transform.position += new Vector3(20, 0, 0);
		Engine.Run(0.3f);
		var rb = PlayerObject.GetComponent<Rigidbody2D>();
		float vx = rb.velocity.x;
		Engine.Run(0.5f);
		Assert.Equal(vx, rb.velocity.x);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BalloonSoundsAndVolumeByDistance() {
		new GameObject().AddComponent<AudioListener>();
		AudioClip up = new AudioClip(), down = new AudioClip();
		Rigidbody2D b = null;
		AudioSource s = null, v = null;
		Make(0, 0, g => {
			b = Body(g);
			s = g.AddComponent<AudioSource>();
			var k = g.AddComponent<BalloonSfxChange>();
			k.inflate = up;
			k.deflate = down;
		});
		Make(0, 3, g => {
			v = g.AddComponent<AudioSource>();
			g.AddComponent<VolumeByDistance>();
		});
		Engine.Run(0.2f);
		// A balloon at rest plays no clip, and the distance-based source starts at full volume.
		Assert.Null(s.lastPlayed);
		Assert.Equal(1, v.volume);
		b.velocity = Vector2.up;
		Engine.Run(0.15f);
		// The inflate clip plays once when the balloon starts rising; after being cleared nothing
		// new plays while it keeps rising.
		Assert.Same(up, s.lastPlayed);
		s.lastPlayed = null;
		Engine.Run(0.3f);
		Assert.Null(s.lastPlayed);
		b.velocity = new Vector2(0, -1);
		Engine.Run(0.15f);
		// The deflate clip plays when it turns downward.
		Assert.Same(down, s.lastPlayed);
		Assert.Equal(0.25f, v.volume, 4);
		v.transform.position = new Vector3(0, -1.5f, 0);
		Engine.Run(0.15f);
		Assert.Equal(0.375f, v.volume, 4);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CloudWrapsParallaxFadesZoomsAndMoves() {
		Transform c = Make(-3, 0, g => g.AddComponent<CloudMove>().moveSpeed = 2).transform;
		// Moving left at 2 per second from x -3, the cloud is near -3.8 at 0.4 s. By 0.6 s it has
		// passed its left bound and reappeared near +3.8.
		Engine.Run(0.4f);
		Assert.InRange(c.localPosition.x, -3.85f, -3.75f);
		Engine.Run(0.2f);
		Assert.InRange(c.localPosition.x, 3.75f, 3.9f);
		SpriteRenderer r = null;
		Transform p = Make(0, 0, g => {
			r = g.AddComponent<SpriteRenderer>();
			var f = g.AddComponent<ParallaxFade>();
			var z = g.AddComponent<ParallaxZoom>();
			f.fadeIn = f.fadeOut = z.zoomIn = z.zoomOut = true;
			f.maxAlfa = 1;
			z.minScale = 1;
			z.maxScale = 2;
			f.fadeInStart = z.zoomInStart = 10;
			f.fadeInStop = z.zoomInStop = 20;
			f.fadeOutStart = z.zoomOutStart = 30;
			f.fadeOutStop = z.zoomOutStop = 40;
		}).transform;
		// Fade and zoom share the bands 10..20 (in), 20..30 (full) and 30..40 (out). For example,
		// y 37.5 is 2.5 short of 40, a quarter of the 10-unit band, which gives alpha 0.25 and
		// scale 1.25.
		foreach (var (y, alfa, scale) in new[] { (15, 0.5f, 1.5f), (20, 1, 2), (25, 1, 2), (37.5f, 0.25f, 1.25f), (40, 0, 1) }) {
			p.position = new Vector3(0, y, 0);
			Engine.Step();
			Assert.Equal((alfa, scale), (r.color.a, p.localScale.x));
		}
		// At the end of the fade-out band the renderer is switched off.
		Assert.False(r.enabled);
		var layer = Make(0, 1, g => g.AddComponent<ParallaxLayer>().parallaxFactor = 0.5f).GetComponent<ParallaxLayer>();
		layer.transform.SetParent(p, false);
		// Moving by 2 with parallax factor 0.5 takes the layer from local y 1 to 1 - 2·0.5 = 0.
		layer.Move(2);
		// GetCameraY reads 40, the world y of the layer's object under p, which was left at y 40.
		Assert.Equal((0f, 40f), (layer.transform.localPosition.y, layer.gameObject.AddComponent<ParallaxCamera>().GetCameraY()));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ModuleHidesFiveAboveParticlesLayerAndGo() {
		Transform cam = Cam(17);
		GameObject m = Make(0, 0, g => g.AddComponent<LevelModule>().moduleSize = 12);
		Renderer r = null;
		GameObject p = Make(0, 0, g => {
			g.AddComponent<ParticleSystem>();
			r = g.AddComponent<Renderer>();
			r.sortingLayerName = "Front";
			g.AddComponent<ParticleOrderLayer>();
			g.AddComponent<ParticleDestroy>();
		});
		// The particle object still exists at 0.95 s and is gone by 1.05 s. By then its renderer
		// has been moved to layer Default, order 120.
		Engine.Run(0.95f);
		Assert.True(p);
		Assert.Equal(("Default", 120), (r.sortingLayerName, r.sortingOrder));
		Engine.Run(0.1f);
		Assert.False(p);
		// Checks at 5 s (camera at top + 5 exactly), then 10 s.
		Engine.Run(4);
		Assert.True(m.activeSelf);
		cam.position = new Vector3(0, 17.1f, 0);
		Engine.Run(4.8f);
		Assert.True(m.activeSelf);
		Engine.Run(0.2f);
		Assert.False(m.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GradientColoursAndLetterSpacingSpreadsLines() {
		var gr = new GameObject().AddComponent<Gradient>();
		gr.gameObject.AddComponent<Text>();
		var h = new VertexHelper();
		Quad(h, 0, -50, 50);
		Quad(h, 10, -50, 0);
		// The two quads span y -50..50 overall. The shorter quad's top at y 0 is half-way up that
		// span, so it gets the half-way colour.
		gr.ModifyMesh(h);
		Color32 C(int i) {
			var v = new UIVertex();
			h.PopulateUIVertex(ref v, i);
			return v.color;
		}
		Color32 b = gr.bottomColor, t = gr.topColor, mid = new Color32(127, 127, 127, 255);
		Assert.Equal(new[] { b, t, t, b, b, mid, mid, b }, Enumerable.Range(0, 8).Select(C));
		var text = new GameObject().AddComponent<Text>();
		text.text = "abc\nde";
		text.fontSize = 50;
		var ls = text.gameObject.AddComponent<LetterSpacing>();
		ls.spacing = 10;
		// Unity 5's text mesh holds a quad for the '\n' too (slot 3): it stays.
		foreach (var (a, want) in new[] {
			(TextAnchor.UpperLeft, new[] { 0, 5, 10, 0, 0, 5f }),
			(TextAnchor.MiddleCenter, new[] { -5, 0, 5, 0, -2.5f, 2.5f }),
			(TextAnchor.LowerRight, new[] { -10, -5, 0, 0, -5, 0f }) }) {
			text.alignment = a;
			h = new VertexHelper();
			for (int i = 0; i < 6; i++) {
				Quad(h, 10 * i, 0, 1);
			}
			ls.ModifyMesh(h);
			var s = new List<UIVertex>();
			h.GetUIVertexStream(s);
			for (int i = 0; i < 36; i++) {
				// i/6 is the quad and i%6 the slot in its stream: a quad's left edge is at 10
				// times its number, slots 2 to 4 add its width of 8, and want adds the expected
				// shift.
				Assert.Equal(10 * (i / 6) + (i % 6 is 2 or 3 or 4 ? 8 : 0) + want[i / 6], s[i].position.x);
			}
		}
	}

	[Fact]
	public void RewardSoundsAndRocketSinksOnGameOver() {
		StartAfterTutorial();
		Do("tap 480 500");
		PlayerObject.transform.position = new Vector3(0, 5, 0);
		Assert.True(WaitFor(() => Shows("GameOverCanvas")));
		// The reward sounds and the RocketFail sink are set off by clicking their methods directly
		// once the game-over screen is up.
		Do("click RewardMilestone PlayRewardSound");
		Assert.Equal("reward", LastSound.name);
		Do("click RewardMilestone PlayCrowdClap", "click RocketFail FailAnim");
		Assert.Equal("crowdClap", LastSound.name);
		Assert.True(Find("RocketFail").GetComponent<Animator>().IsTriggerSet("Sink"));
		Assert.Empty(Engine.Exceptions);
	}
}
