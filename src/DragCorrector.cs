/*
 * Scales the EventSystem drag threshold on this object by screen density, once at Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class DragCorrector : MonoBehaviour
{
    private int dragTH;
    [SerializeField]
    private int baseTH = 6;
    [SerializeField]
    private int basePPI = 210;
    void Start()
    {
        // Integer math: at 420 dpi, 6*420/210 gives 12 pixels.
        dragTH = baseTH * (int)Screen.dpi / basePPI;
        EventSystem es = GetComponent<EventSystem>();
        if(es)
        {
            es.pixelDragThreshold = dragTH;
        }
    }
}
