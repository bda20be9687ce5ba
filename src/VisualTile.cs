using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The 2d tile's component: hands the clicks and the pointer on its button to the grid
public class VisualTile : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public int X;
    public int Y;
    public int Z;
    public VisualGrid MyVG;

    public void OnPointerClick(PointerEventData eventData)
    {
        // a locked tile's button is not interactable
        if (GetComponent<Button>().interactable)
        {
            MyVG.GameTileClicked(X, Y);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        MyVG.HighlightTile(X, Y);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        MyVG.UnHighlightTile(X, Y);
    }
}
