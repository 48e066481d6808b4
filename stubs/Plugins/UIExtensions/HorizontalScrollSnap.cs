// Stand-in for Unity UI Extensions' HorizontalScrollSnap: its children are the pages, one of them current; no scrolling is drawn.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        int m_currentPage;
        int m_pageCount;

        /// <summary>Counts the pages again and goes back to the first.</summary>
        public void Initialization()
        {
            m_pageCount = transform.childCount;
            m_currentPage = 0;
        }

        public int CurrentPage()
        {
            return m_currentPage;
        }

        public void ChangePage(int page)
        {
            if (page >= 0 && page < m_pageCount)
            {
                m_currentPage = page;
            }
        }
    }
}
