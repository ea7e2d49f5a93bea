/*
 * Asset listing a difficulty per chunk, each Easy, Medium or Hard.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "LevelData")]
public class Levels : ScriptableObject {
	public Difficulty[] chunk;

	[System.Serializable]
	public enum Difficulty { Easy = 1, Medium = 2, Hard = 3 };
}
