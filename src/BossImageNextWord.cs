/*
 * Makes a clicked object a paging button for its FallWord: a completed click calls next when the
 * object is named ButtonNext and previous otherwise, with a quick scale-up while pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossImageNextWord : MonoBehaviour
{
    [SerializeField]
    FallWord MyParent;

    private void OnMouseUpAsButton()
    {
        if (name == "ButtonNext")
        {
            MyParent.OnNextButtonClicked();
        }
        else
        {
            MyParent.OnPreviousButtonClicked();
        }
    }

    private void OnMouseDown()
    {
        iTween.ScaleTo(this.gameObject, Vector3.one * 1.2f, 0.05f);
    }

    private void OnMouseUp()
    {
        iTween.Stop(this.gameObject);
        iTween.ScaleTo(this.gameObject, Vector3.one, 0.05f);
    }
}
