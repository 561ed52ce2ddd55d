/*
 * One image in the odd-one-out grid. SetUp gives it a sprite and flags whether it is a result and
 * whether it uses hex hit testing. Clicking a result clears it. Clearing removes the image from
 * GameController.obj.RemainingImages and hides it with a null sprite and a fully transparent
 * color. Clicks on non-result images are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OddOneOut.Core.Game
{
    public class EntryImage : MonoBehaviour
    {
        public Image Img;
        public string ImgString;
        bool IsHex;
        public bool IsResult;
        public Image TickImage;
        public List<Sprite> sprites;

        public void SetUp(Sprite img, bool isResult, bool isHex)
        {
            Img.sprite = img;
            Img.preserveAspect = true;
            this.IsResult = isResult;
            this.IsHex = isHex;
        }

        public void INPUT_OnClick()
        {
            if (IsResult)
            {
                if (IsHex) //AS text boxes are too small we need to first check if the raycasthit impact is on the image before clearing.
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit2D rHit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
                    // The click only counts when the 2D ray's collider is on this object, so the
                    // object needs a Collider2D for hex images to ever clear.
                    if (rHit.collider != null && rHit.collider.transform == transform)
                        Clear();
                }
                else
                {
                    Clear();
                }
            }
        }

        public void Clear()
        {
            if (IsResult)
            {
                // A second clear of the same image logs an error and returns before the hiding
                // steps.
                if(!GameController.obj.RemainingImages.Contains(this))
                {
                    Debug.LogError("Image " + ImgString + " no longer in results");
                    return;
                }

                GameController.obj.RemainingImages.Remove(this);
            }

            
            // A non-result image skips the list update but is still hidden when Clear is called
            // directly.
            Img.sprite = null;
            Img.color = new Color(0f, 0f, 0f, 0f);
        }
    }
    
    
}
