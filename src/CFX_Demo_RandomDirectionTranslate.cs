using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{

	/// <summary>
	/// Speed.
	/// </summary>
	public float speed = 30f;

	/// <summary>
	/// Gravity.
	/// </summary>
	public bool gravity = false;

	/// <summary>
	/// The base direction.
	/// </summary>
	public Vector3 baseDir = Vector3.zero;

	/// <summary>
	/// The axis.
	/// </summary>
	public Vector3 axis = Vector3.forward;




	private Vector3 dir;

	private void Start()
	{
		// Random 0 to 360 components are normalized into a direction. Axis then weights each
		// component, and baseDir offsets the result.
		dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
		dir.Scale(axis);
		dir += baseDir;
	}

	private void Update()
	{
		transform.Translate(dir * speed * Time.deltaTime);

		if (gravity)
		{
			transform.Translate(Physics.gravity * Time.deltaTime);
		}
	}
}
