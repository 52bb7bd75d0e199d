/*
 * Paged window that keeps only the current page object active; next and previous wrap around the
 * ends, and the last viewed page is shown again when the window reopens.
 */
using UnityEngine;

namespace FarmFrenzy.UI {
    public class Wiki : GameWindow {
        [SerializeField] private GameObject[] _pages;

        private int _currentPage;
        
        public override void Show() {
            base.Show();
            ShowCurrentPage();
        }

        public void NextPage() {
            _currentPage++;
            if (_currentPage == _pages.Length) {
                _currentPage = 0;
            }

            ShowCurrentPage();
        }

        public void PrevPage()  {
            _currentPage--;
            if (_currentPage < 0) {
                _currentPage = _pages.Length - 1;
            }

            ShowCurrentPage();
        }

        private void ShowCurrentPage() {
            for (var i = 0; i < _pages.Length; i++) {
                _pages[i].SetActive(i == _currentPage);
            }
        }
    }
}
