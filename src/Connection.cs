using UnityEngine;

public class Connection {

	public Circle circle1;
	public Circle circle2;
	// Each circle's half of the gap between the two discs.
	public Rect rectC1;
	public Rect rectC2;
	public Vector2 currentPos;
	public Thing thing;

	public Connection(Circle tcircle1, Circle tcircle2, Rect trectC1, Rect trectC2)
	{
		circle1 = tcircle1;
		circle2 = tcircle2;
		rectC1 = trectC1;
		rectC2 = trectC2;
		currentPos = (tcircle1.currentPos + tcircle2.currentPos) / 2;
	}
}
