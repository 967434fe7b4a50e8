/*
 * Moves the object in local space at a constant speed toward a random point inside FlyRect's rect.
 * It picks a new point on enable and whenever it comes within one unit of the current one, and it
 * mirrors itself horizontally to face each new point.
 */
using UnityEngine;

public class Chick : MonoBehaviour
{
	public RectTransform FlyRect;
	public float MoveSpeed;
	public float RotationLerpFactor;
	Vector2 _flyTarget;
	const float _targetSqDist = 1f;

	void OnEnable()
	{
		FindNewFlyTarget();
	}

	void Update()
	{
		var flyPos = (Vector2)transform.localPosition;
		var flyRot = transform.rotation;
		// The threshold is squared, so 1 means a distance under 1 unit. The loop keeps drawing
		// points until the target is at least that far away.
		while ((flyPos - _flyTarget).sqrMagnitude < _targetSqDist)
		{
			FindNewFlyTarget();
		}

		var dirToFlyTarget = _flyTarget - flyPos;
		transform.localPosition = flyPos + (dirToFlyTarget.normalized * MoveSpeed) * Time.deltaTime;
	}

	void FindNewFlyTarget()
	{
		var xPos = UnityEngine.Random.Range(FlyRect.rect.xMin, FlyRect.rect.xMax);
		var yPos = UnityEngine.Random.Range(FlyRect.rect.yMin, FlyRect.rect.yMax);
		_flyTarget = new Vector2(xPos, yPos);
		// Example: at x 0, a new target at x 5 sets the x scale to -1, while a target at x -5 or
		// exactly 0 restores scale 1.
		if (IsFront())
		{
			transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			transform.localScale = Vector3.one;
		}
	}

	bool IsFront()
	{
		Vector2 flyPos = transform.localPosition;
		var isFront = false;
		if ((_flyTarget - flyPos).x > 0)
		{
			isFront = true;
		}
		else
		{
			isFront = false;
		}

		return isFront;
	}
}
