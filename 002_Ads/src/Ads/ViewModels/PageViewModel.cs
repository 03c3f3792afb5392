/*
 * Represents one page button of a paged list. It maps a page number to the index of that page's
 * first item using a page size shared by all pages, and page 1 starts checked.
 */
using System;

namespace Ads
{
    public class PageExtension : ViewModelBase
    {
        /// <summary>
        /// Every page shares this value, so changing it affects StartItem only for pages created
        /// afterwards.
        /// </summary>
        public static int Count = 100;

        public double Page { get; set; }

        public double StartItem { get; set; }

        private bool _isChecked;
        public bool IsChecked { get => _isChecked; set { _isChecked = value; OnPropertyChanged("IsChecked"); } }

        public PageExtension(double page)
        {
            Page = page;
            // Page is a double, so page 1 is matched within a tolerance of 0.001.
            if (Math.Abs(Page - 1.0) < 0.001)
            {
                StartItem = 0.0;
                IsChecked = true;
            }
            else
            {
                // With Count at 100, page 3 starts at 3*100-100 = 200.
                StartItem = Page * Count - Count;
                IsChecked = false;
            }
        }
    }
}
