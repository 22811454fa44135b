/*
 * Fills three promo buttons from ConstantSdk.listMoreApp. When the list has at least three
 * entries, Start downloads each entry's icon into its button image and wires each button to open
 * that entry's url. Otherwise the buttons keep their current images and open fixed store links.
 * Every click goes through OnClickMoregame, which passes the link to Application.OpenURL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class MoreGame : MonoBehaviour {

	[SerializeField] private Image btn_mg1;
	[SerializeField] private Image btn_mg2;
	[SerializeField] private Image btn_mg3;

	GameObject mainCharacter;

	void Start () {
        
		// Indexes 0 to 2 are read below, so the list needs three entries; a null or shorter list
		// takes the fixed links.
		if (ConstantSdk.listMoreApp != null && ConstantSdk.listMoreApp.Count > 2)
		{
			StartCoroutine (DisplayMoregame (ConstantSdk.listMoreApp [0].icon, btn_mg1));
			StartCoroutine(DisplayMoregame(ConstantSdk.listMoreApp[1].icon, btn_mg2));
			StartCoroutine(DisplayMoregame(ConstantSdk.listMoreApp[2].icon, btn_mg3));
			btn_mg1.GetComponent<Button> ().onClick.AddListener (delegate {
				OnClickMoregame(ConstantSdk.listMoreApp[0].url);
			});
			btn_mg2.GetComponent<Button> ().onClick.AddListener (delegate {
				OnClickMoregame(ConstantSdk.listMoreApp[1].url);
			});
			btn_mg3.GetComponent<Button> ().onClick.AddListener (delegate {
				OnClickMoregame(ConstantSdk.listMoreApp[2].url);
			});
		}
		else
		{
			btn_mg1.GetComponent<Button> ().onClick.AddListener (delegate {
                OnClickMoregame("market://details?id=com.example.moregame1");
			});
			btn_mg2.GetComponent<Button> ().onClick.AddListener (delegate {
                OnClickMoregame("market://details?id=com.example.moregame2");
			});
			btn_mg3.GetComponent<Button> ().onClick.AddListener (delegate {
                OnClickMoregame("market://details?id=com.example.moregame3");
			});
		}
	}

	public void OnClickMoregame(string url)
	{
		Application.OpenURL(url);
	}

	/// <summary>
	/// Coroutine that waits for the download, then builds a sprite over the whole texture with its
	/// pivot at the bottom-left corner; on any download error the image keeps its sprite.
	/// </summary>
	IEnumerator DisplayMoregame(string url, Image img)
	{
		using (var www = new WWW (url))
		{
			yield return www;
			if (string.IsNullOrEmpty (www.error))
			{
				img.GetComponent<Image> ().sprite = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), Vector2.zero);
			}
		}
	}
}
