/*
 * Binds a natively linked iOS function that reports achievement progress by ID.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public static class IOSAchievement
{
	// 업적 ID에 해당업적을 해금
	[DllImport ("__Internal")]
	public static extern void _ReportAchievement (string achievementID, float progress);
}
