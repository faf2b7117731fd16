/*
 * Gives each stored entity a settable Id of the chosen key type.
 */
namespace AlroNia.Core.Data
{
    public interface IEntity<T>
    {
        T Id { get; set; }
    }
}
