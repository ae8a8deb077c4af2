/*
 * Each read of NR increments a shared static counter first, so reads return 1, 2, 3...
 */
namespace CommonDeviceCommunication.DrukarkaFiskalna;

public static class KolejnyNumerPakietu
{
    private static int m_NR;
    public static int NR
    {
        get
        {
            m_NR++;
            return m_NR;
        }
    }
}
