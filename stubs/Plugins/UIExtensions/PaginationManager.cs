// Stand-in for Unity UI Extensions' PaginationManager: one child toggle a page, the current page's toggle on.
using System.Linq;

namespace UnityEngine.UI.Extensions
{
    public class PaginationManager : MonoBehaviour
    {
        HorizontalScrollSnap m_scrollSnap;
        Toggle[] m_pageToggles;

        public void Initialization()
        {
            m_scrollSnap = FindObjectOfType<HorizontalScrollSnap>();
            m_pageToggles = GetComponentsInChildren<Toggle>().Where(t => t.transform.parent == transform).ToArray();
            ShowCurrentPage();
        }

        public void GoToScreen(int page)
        {
            m_scrollSnap.ChangePage(page);
            ShowCurrentPage();
        }

        void ShowCurrentPage()
        {
            for (int i = 0; i < m_pageToggles.Length; i++)
            {
                m_pageToggles[i].isOn = i == m_scrollSnap.CurrentPage();
            }
        }
    }
}
