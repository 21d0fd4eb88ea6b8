/*
 * Pages through up to ten instruction sprites shown in one UI Image. Next and Prev move a page
 * counter that stays between 1 and 10. Update copies the matching sprite into image every frame,
 * so the change shows on the following frame. OnEnable gives focus to next, and SelectBack passes
 * focus to whichever of sel or sel2 is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InstructBehaviour : MonoBehaviour
{
    /// <summary>
    /// Starts at 1, and Next and Prev keep it between 1 and 10, so the default case is never
    /// reached through them.
    /// </summary>
    private int page = 1;

    public GameObject sel;
    public GameObject sel2;
    public GameObject next;

    public EventSystem evt;

    public Sprite pg1;
    public Sprite pg2;
    public Sprite pg3;
    public Sprite pg4;
    public Sprite pg5;
    public Sprite pg6;
    public Sprite pg7;
    public Sprite pg8;
    public Sprite pg9;
    public Sprite pg10;

    public Image image;

    private void Start()
    {

    }

    private void OnEnable()
    {
        // Runs each time the object is enabled, and page is not reset, so the panel reopens on the
        // last page viewed.
        evt.SetSelectedGameObject(next);
    }

    void Update()
    {
        switch(page)
        {
            case 1:
                image.sprite = pg1;
                break;

            case 2:
                image.sprite = pg2;
                break;

            case 3:
                image.sprite = pg3;
                break;

            case 4:
                image.sprite = pg4;
                break;

            case 5:
                image.sprite = pg5;
                break;

            case 6:
                image.sprite = pg6;
                break;

            case 7:
                image.sprite = pg7;
                break;

            case 8:
                image.sprite = pg8;
                break;

            case 9:
                image.sprite = pg9;
                break;

            case 10:
                image.sprite = pg10;
                break;

            default:
                break;

        }
    }

    public void Next()
    {
        if(page < 10)
        {
            page++;
        }
    }

    public void Prev()
    {
        if(page > 1)
        {
            page--;
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void SelectBack()
    {
        // sel is checked first, so it wins when both are active; if neither is active, the
        // selection is left as it was.
        if (sel.activeSelf)
        {
            evt.SetSelectedGameObject(sel);
        }

        else if (sel2.activeSelf)
        {
            evt.SetSelectedGameObject(sel2);
        }
    }
}
