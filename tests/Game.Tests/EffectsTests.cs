using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests : GameTest
{
	// A scene object with the effect on it, woken once its inspector fields and children are in place.
	static T Effect<T>(string name, System.Action<GameObject> build) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		build(go);
		T effect = go.AddComponent<T>();
		go.SetActive(true);
		return effect;
	}
	static GameObject Child(GameObject parent, string name) { GameObject c = new GameObject(name); c.transform.SetParent(parent.transform, false); return c; }

	// From the main menu: "Square" is tapped in the level list, one step right of the tutorial (or in front already when
	// it was the last level picked), and its 3-2-1 countdown waited out.
	void PlaySquare()
	{
		ToMainMenu();
		ScrollListView list = gc.mainMenuGUI.GetComponent<ScrollListView>();
		Assert.True(RunUntil(list.Ready));
		if (list.selectedItem == 0)
		{
			StandIn.PressKey(KeyCode.RightArrow); StandIn.Step(); StandIn.ReleaseKey(KeyCode.RightArrow);
			Assert.True(RunUntil(() => list.Ready() && list.selectedItem == 1));
		}
		Frames(30);
		GameObject square = gc.mainMenuGUI.transform.Find("ScrollViewItems").Cast<Transform>().Select(t => t.gameObject).First(g => g.activeSelf && list.GetKeyName(g) == "Square");
		gc.ActOnTouchMouseButtonClick(square, Vector2.zero);
		Assert.True(RunUntil(() => gc.snakeHead.GetComponent<Rigidbody>().useGravity, 5f));
	}

	[Fact]
	public void TransitionSquaresComeInRowByRowFromOneCornerUntilTheScreenIsCovered()
	{
		Transform transition = gc.transform.Find("Canvas-Transition");
		System.Func<int> shown = () => transition.Cast<Transform>().Count(t => t.gameObject.activeSelf);
		StandIn.Step();
		Assert.Equal(1, shown());
		StandIn.Run(0.25f);
		Assert.Equal(4, shown());
		// 1280 x 720: squares 90 high, 20 across and 12 high with the margins.
		Assert.True(RunUntil(() => shown() == 20 * 12, 5f));
		Vector3 bottomLeft = new Vector3(-1280 * 1.3f / 2, -720 * 1.3f / 2, 150);
		TileCover corner = transition.GetComponentsInChildren<TileCover>().Single(t => t.tileEndPosition == bottomLeft);
		Assert.True(RunUntil(() => Vector3.Distance(corner.transform.localPosition, bottomLeft) < 0.01f, 5f));
		Assert.Empty(Errors());
	}

	[Fact]
	public void PlusOneAndTouchMarkShrinkAwayAndStayGone()
	{
		PlaySquare();
		PillGrow dot = Object.FindObjectsOfType<PillGrow>().First(d => gc.GetLevelController().pillAreas.Any(a => a.activeGOs.Contains(d.gameObject)));
		dot.SendMessage("OnTriggerEnter", gc.snakeHead.GetComponent<Collider>());
		gc.snakeHead.TouchMarkSymbol(gc.snakeHead.transform.position, CameraFollow.Directions.X_INC);
		Transform plusOne = Object.FindObjectOfType<PlusOne>().transform, touchMark = Object.FindObjectOfType<TouchMark>().transform;
		Assert.True(RunUntil(() => plusOne.localScale.x == 0.6f && touchMark.localScale.x == 0.6f, 1f));
		Assert.True(RunUntil(() => plusOne.localScale == Vector3.zero && touchMark.localScale == Vector3.zero, 2f));
		Frames(4);
		Assert.Equal(Vector3.zero, plusOne.localScale);
		Assert.Equal(Vector3.zero, touchMark.localScale);
		Frames(4);
		Assert.Empty(Object.FindObjectsOfType<PlusOne>());
		Assert.Empty(Object.FindObjectsOfType<TouchMark>());
	}

	[Fact]
	public void PathWavesPassOverEveryPieceInTurnAndComeRound()
	{
		GameObject[] pieces = null;
		PathAnimate path = Effect<PathAnimate>("Path", go => pieces = Enumerable.Range(0, 4).Select(i => Child(go, "Piece" + i)).ToArray());
		int[] bumps = new int[pieces.Length];
		for (int frame = 0; frame < 60 * 2; frame++)
		{
			StandIn.Step();
			for (int i = 0; i < pieces.Length; i++) if (pieces[i].transform.localScale.x > 1f) bumps[i]++;
		}
		Assert.All(bumps, n => Assert.True(n > 60 / pieces.Length));
	}

	[Fact]
	public void StarsFallAndBounceUpOffTheFloor()
	{
		StarShower star = Effect<StarShower>("Star", go => go.AddComponent<Rigidbody2D>());
		star.fallSpeed = 400f;
		star.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -10f);	// the physics engine's gravity (not simulated)
		Vector3 start = star.transform.localPosition;
		StandIn.Run(0.5f);
		Assert.True(star.transform.localPosition.y < start.y - 100f);
		Assert.True(RunUntil(() => star.transform.localPosition.y < -300f, 2f));
		StandIn.Step();
		Assert.True(star.GetComponent<Rigidbody2D>().velocity.y >= 65f);
	}

	[Fact]
	public void WatchAdvertSignLeavesAsQuicklyAsItCameIn()
	{
		GameObject sign = null;
		Effect<WatchAdvertAnimation>("Watch-Video-Ad", go => sign = Child(go, "WatchMeSign"));
		// First showing: in after 4 s, 1 s to come in, held until 8.5 s of its timer (7.5 s), 1 s to leave.
		Assert.True(RunUntil(() => sign.transform.localScale != Vector3.one, 14f));
		Assert.True(RunUntil(() => !sign.activeSelf, 1.1f));
	}
}
