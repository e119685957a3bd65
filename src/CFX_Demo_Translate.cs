using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
	/// <summary>
	/// Speed.
	/// </summary>
	public float speed = 30f;

	/// <summary>
	/// The rotation axes to randomize.
	/// </summary>
	public Vector3 rotation = Vector3.forward;

	/// <summary>
	/// The axis.
	/// </summary>
	public Vector3 axis = Vector3.forward;

	/// <summary>
	/// Gravity.
	/// </summary>
	public bool gravity = false;



	private Vector3 dir;

	private void Start()
	{
		// Random angles per axis are scaled by rotation, so a zero component keeps that axis at
		// zero.
		dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}

	private void Update()
	{
		// Moves along axis in local space, so the random start rotation sets the world direction.
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
