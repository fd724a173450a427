using UnityEngine;

public class Pride : Node {
	// Update is called once per frame
	void Update() {
		if (!MainCamera.paused)
		{
			ColorScale(untiedColor, tiedColor, spriteRenderer);
			//look at previous node
			if (previousNode)
			{
				DrawLine(transform.position, previousNode.transform.position, spriteRenderer.color, previousNode.GetComponentInChildren<SpriteRenderer>().color);

			}
			if (!Moved() && lastUntied != untied)
			{
			}
			IncrementDistance();
			ScaleIncrease(false, null);
			StopJiggle();
			ResetDrag();
			lastPosition = transform.position;
			lastUntied = untied;
		}
	}

	//pick color from the untied or tied gradient
	void ColorScale(Gradient untiedColor, Gradient tiedColor, SpriteRenderer spriteRenderer) {
		if (untied)
		{
			// Cycles through the gradient every 100 frames, offset by node number; frame 250, node
			// 3 gives 0.53.
			spriteRenderer.color = untiedColor.Evaluate(((MainCamera.frame + nodeNumber) % 100) / 100f);
		}
		else
		{
			// z at zMax picks the gradient's start and z at zMin its end.
			spriteRenderer.color = tiedColor.Evaluate(Mathf.InverseLerp(zMax, zMin, gameObject.transform.position.z));
		}
	}
}
