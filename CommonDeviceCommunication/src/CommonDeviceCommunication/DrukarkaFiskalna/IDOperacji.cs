/*
 * Holds an operation's id and a long value; a new instance starts with id 1 and Wartosc 0.
 */
namespace CommonDeviceCommunication.DrukarkaFiskalna;

public class IDOperacji
{
    private int m_id;
    private long m_Wartosc;

    public int id
    {
        get => m_id;
        set => m_id = value;
    }

    public long Wartosc
    {
        get => m_Wartosc;
        set => m_Wartosc = value;
    }

    public IDOperacji()
    {
        m_id = 1;
    }
}
