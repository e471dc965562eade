/*
 * Makes a UI image work as a steering wheel you drag around its centre. Pointer down records the
 * touch angle, and each drag adds the change in angle to a total clamped to ±180°, so the wheel
 * can't wind past half a turn either way. Release snaps it back to zero, and GetRotationNorm gives
 * the total scaled to [-1,1].
 */
using UnityEngine;
using UnityEngine.EventSystems;

using UnityEngine.UI;
public class Wheel : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
	Image bgImg;

	
	float startRot;
	float lastAngle = 0;
	float currentAngle = 0;

	// Use this for initialization
	void Start()
	{
		bgImg = GetComponent<Image>();
	}
	public void OnPointerDown(PointerEventData pos)
	{
		startRot = angleBetweenPoints(bgImg.transform.position, pos.position);
		OnDrag(pos);
	}
	public void OnPointerUp(PointerEventData pos)
	{
		bgImg.transform.rotation = Quaternion.Euler(0, 0, 0);
		lastAngle = 0;
		currentAngle = 0;
	}

	public void OnDrag(PointerEventData pos)
	{
		Vector2 pos2;
		if(RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, pos.position, pos.pressEventCamera, out pos2))
		{
			float angle = angleBetweenPoints(bgImg.transform.position, pos.position) - startRot;
			// DeltaAngle handles the wrap at 0/360°: a move from 10° to 350° (clockwise) adds 20°
			// instead of -340°. The first call, from OnPointerDown, adds nothing, because angle
			// and lastAngle are both 0 then.
			currentAngle += Mathf.DeltaAngle(angle, lastAngle);
			currentAngle = Mathf.Clamp(currentAngle, -180, 180);
			bgImg.transform.rotation = Quaternion.Euler(0, 0, -currentAngle);
			lastAngle = angle;
		}
	}

	float angleBetweenPoints(Vector2 position1, Vector2 position2)
	{
		Vector2 angleVector = position2 - position1;
		Vector2 rightVector = new Vector2(1, 0);
		float angle = Vector2.Angle(angleVector, rightVector);
		if (Vector3.Cross(angleVector, rightVector).z > 0)
			angle = 360 - angle;
		return angle;
	}

	public float GetRotation()
	{
		return (currentAngle / 5);
	}
	public float GetRotationNorm()
	{
		return (currentAngle / 180);
	}
}
