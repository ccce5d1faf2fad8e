using System;
using System.Windows;
using System.Windows.Threading;

namespace SPT88TC
{
    public static class ExtensionMethods
    {
        private static Action EmptyDelegate = delegate() { };

        /// <summary>
        /// Rquest Refresh of Elements
        /// </summary>
        /// <param name="uiElement">Element to Refresh</param>
        public static void Refresh(this UIElement uiElement)
        {
            // An empty delegate at Render priority blocks until pending rendering work has run.
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
