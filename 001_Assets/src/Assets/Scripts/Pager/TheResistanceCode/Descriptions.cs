/*
 * Holds a static placeholder description text shared across the program.
 */
using UnityEngine;
public class Descriptions : MonoBehaviour {

	//とりあえずのハードコード
	public static string DEFAULT = "ここに説明が入ります。";
	
}
