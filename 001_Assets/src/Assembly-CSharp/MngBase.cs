/*
 * Contract of two parameterless calls, Start and Update, for manager types to implement.
 */
using UnityEngine;

public interface MngBase
{
	void Start();

	void Update();
}
