using UnityEngine;
using System;
using System.Linq;

public static class UIUtils
{
	public enum ScreenRatio
	{
		SIXTEEN_NINE,
		FOUR_THREE,
		FIVE_THREE,
		THREE_TWO
	}

	private static readonly float[] ratios = { 16f / 9f, 4f / 3f, 5f / 3f, 3f / 2f };

	/// <summary>
	/// The ratio nearest the screen's width to height.
	/// </summary>
	public static ScreenRatio GetScreenRatioIndex()
	{
		float r = (float)Screen.width / Screen.height;
		return (ScreenRatio)Enumerable.Range(0, ratios.Length).OrderBy(i => Math.Abs(ratios[i] - r)).First();
	}
}
