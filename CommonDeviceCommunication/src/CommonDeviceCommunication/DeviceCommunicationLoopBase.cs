/*
 * Holds the shared run and stop flags for a device communication loop and passes error and log
 * text to subscribers through two events. Subclasses set the protected flags, while outside code
 * reads Started and reads or writes _Stop. Both raising methods do nothing when no handler is
 * attached, and both pass null as the sender.
 */
using System;
using Microsoft.Extensions.Logging;

namespace CommonDeviceCommunication
{
    public class DeviceCommunicationLoopBase
    {
        protected bool m_bWystartowala = false;
        protected bool m_bStopCzytnikaEAN = false;
        protected bool m_bStopCzytnika = false;
        protected bool m_bStop = false;

        public event EventHandler<string> OnBladOgolnyZGlownejPetli;
        public event EventHandler<string> LogInfo;

        public bool Started
        {
            get
            {
                return m_bWystartowala;
            }
        }

        public bool _Stop
        {
            get
            {
                return m_bStop;
            }
            set
            {
                m_bStop = value;
            }
        }

        /// <summary>
        /// Only the exception's Message is passed on, so the stack trace and any inner exception
        /// never reach OnBladOgolnyZGlownejPetli subscribers.
        /// </summary>
        public void ZglosException(Exception p_ex)
        {
            ZglosBlad(p_ex.Message);
        }

        public void ZglosBlad(string p_strKomunikat)
        {
            if (OnBladOgolnyZGlownejPetli != null)
                OnBladOgolnyZGlownejPetli(null, p_strKomunikat);
        }

        public void ZapiszDoLogu(string Komunikat)
        {
            if (LogInfo != null)
                LogInfo(null, Komunikat);
        }

    }
}
