/*
 * Opens the configured url with Application.OpenURL when this UI element is clicked, after logging
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ui {
    public class MusicByView : MonoBehaviour, IPointerClickHandler {

        [SerializeField]
        private string url;
        
        public void OnPointerClick(PointerEventData eventData) {
            Debug.LogFormat("Open link {0}", url);
            Application.OpenURL(url);
        }
    }
}
