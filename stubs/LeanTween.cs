// Stand-in for LeanTween, the tweening library: a small working replacement with the four tweens
// that the scripts start. Each moves its value linearly from where it stands to the target over
// that many seconds of scaled time; Engine.Frame advances them in the order they were started.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
	internal class Tween
	{
		public Vector3 from, to;
		public float time, elapsed;
		public Action<Vector3> apply;
	}

	internal static readonly List<Tween> tweens = new List<Tween>();

	/// <summary>Fades the alpha of the Image on that UI object.</summary>
	public static void alpha(RectTransform rectTransform, float to, float time)
	{
		Image image = rectTransform.GetComponent<Image>();
		Add(new Vector3(image.color.a, 0, 0), new Vector3(to, 0, 0), time, v => image.color.a = v.x);
	}

	public static void move(GameObject gameObject, Vector3 to, float time)
	{
		Transform transform = gameObject.transform;
		Add(transform.position, to, time, v => transform.position = v);
	}

	public static void rotate(GameObject gameObject, Vector3 to, float time)
	{
		Transform transform = gameObject.transform;
		Add(transform.rotation.eulerAngles, to, time, v => transform.rotation.eulerAngles = v);
	}

	public static void scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform transform = gameObject.transform;
		Add(transform.localScale, to, time, v => transform.localScale = v);
	}

	static void Add(Vector3 from, Vector3 to, float time, Action<Vector3> apply)
	{
		tweens.Add(new Tween { from = from, to = to, time = time, apply = apply });
	}

	internal static void Advance(float deltaTime)
	{
		foreach (Tween tween in tweens.ToArray())
		{
			tween.elapsed += deltaTime;
			float k = tween.elapsed + Engine.Epsilon >= tween.time ? 1 : tween.elapsed / tween.time;
			Vector3 a = tween.from, b = tween.to;
			tween.apply(new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k));
			if (k == 1)
			{
				tweens.Remove(tween);
			}
		}
	}
}
