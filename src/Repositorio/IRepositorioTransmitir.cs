/*
 * Contract for a queue of entities waiting to be sent: store, list and remove pending posts.
 */
using NORRITIA.Maui.Shared.Model;

namespace NORRITIA.Maui.Shared.Repositorio;

public interface IRepositorioTransmitir<T> where T : SincronizacaoBase
{
    event Action<IRepositorioTransmitir<T>, T> OnRemoveu;

    void SalvarPost(T entidade);
    void RemoverPost(T entidade);
    IEnumerable<T> ObterTodosPostAsync();
}
