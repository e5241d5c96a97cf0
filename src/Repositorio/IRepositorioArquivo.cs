/*
 * Contract for a per-type file store of ArquivoBase entities, covering lookup by id, listing,
 * removal, and events on save, update and deactivation.
 */
namespace NORRITIA.Maui.Shared.Repositorio;

public interface IRepositorioArquivo<T> where T : ArquivoBase
{
    DateTimeOffset UltimaDataAtualizacao { get; }
    /// <summary>
    /// Default interface member that is true while UltimaDataAtualizacao equals MinValue, which is
    /// also default(DateTimeOffset).
    /// </summary>
    public bool UltimaDataAtualizacaoNaoInformada => UltimaDataAtualizacao == DateTimeOffset.MinValue;

    event Action<IRepositorioArquivo<T>, T> OnSalvou;
    event Action<IRepositorioArquivo<T>, T> OnAtualizou;
    event Action<IRepositorioArquivo<T>, T> OnDesativado;

    Task SalvarAsync(T entity);
    Task AtualizarAsync(T entity);
    Task<T> ObterAsync(string id);
    bool Existe(string id);
    Task RemoverAsync(T entity);
    Task RemoverAsync(string id);
    Task<IList<T>> ObterTodosAsync();
    Task RemoverTodosAsync();
}
