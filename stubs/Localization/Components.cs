// Stand-in for UnityEngine.Localization.Components: the game names this namespace in a using and calls
// nothing in it; LocalizeStringEvent keeps it present, plainly (its text sent out when enabled).
using System;
using UnityEngine.Events;

namespace UnityEngine.Localization.Components
{
    /// <summary>Sends the text of its LocalizedString to OnUpdateString.</summary>
    public class LocalizeStringEvent : MonoBehaviour
    {
        [SerializeField] private LocalizedString m_StringReference = new LocalizedString();
        [SerializeField] private UnityEvent<string> m_UpdateString = new UnityEvent<string>();

        public LocalizedString StringReference
        {
            get { return m_StringReference; }
            set { m_StringReference = value; }
        }

        public UnityEvent<string> OnUpdateString { get { return m_UpdateString; } }

        public void RefreshString() { m_UpdateString.Invoke(m_StringReference.GetLocalizedString()); }

        private void OnEnable() { RefreshString(); }
    }
}
