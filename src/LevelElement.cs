/*
 * A level button on the map: MapLoader fills in its index, stars and scroll position, and a click
 * opens that level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelElement : MonoBehaviour
{
	public int level;
	public float scrollPos;
	public Sprite activedStar;
	public List<Image> stars;
	public Text levelText;
	public Button buttonSelectLevel;
	public GameObject Effect;

	void Start ()
	{
		
	}

	public void onItemLevelClicked()
	{
		MapLoader.Instance.updatePointerPosition(this.level);
	}
}
