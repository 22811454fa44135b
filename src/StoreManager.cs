using UnityEngine;

/// <summary>
/// Store: picks the tractor (0 default, 1 red, 2 blue) and shows its model, then goes on to the
/// level selection.
/// </summary>
public class StoreManager : MonoBehaviour
{
    public static int currentItem;
    public GameObject[] models;

    public void SelectItem(int item)
    {
        currentItem = item;
        for (int i = 0; i < models.Length; i++)
        {
            models[i].SetActive(i == item);
        }
    }

    public void Next()
    {
        Application.LoadLevel("LevelSelection");
    }
}
