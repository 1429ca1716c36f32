/*
 * When its GameObject is destroyed, passes teardown on to the EducationNode singleton if one
 * exists.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PretreatEducationController : MonoBehaviour
{
	void OnDestroy()
	{
		if (EducationUI.EducationNode.Instance != null)
		{
			EducationUI.EducationNode.Instance.OnDestroy();
		}
	}
}
