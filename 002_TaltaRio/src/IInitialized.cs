/*
 * Lets a state holder report whether it has received a value yet.
 */
namespace TaltaRio
{
    public interface IInitialized
    {
        bool IsInitialized();
    }
}
