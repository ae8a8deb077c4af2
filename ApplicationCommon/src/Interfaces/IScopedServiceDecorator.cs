/*
 * Empty marker interface; implementing it adds no members to implement.
 */
namespace ApplicationCommon.Interfaces
{
    public interface IScopedServiceDecorator
    {
    }
}
