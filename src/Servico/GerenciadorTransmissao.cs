/*
 * Sends entities to a server through the PostAction callback, first saving each one as a pending
 * post so it survives an offline or failed send. A successful response deletes the pending file,
 * marks the entity synchronized and raises OnPost. EnviarPendentePostAsync retries every stored
 * post when internet access is available. PostAction must be assigned before any send made while
 * connected.
 */
using NORRITIA.Maui.Shared.DTO;
using NORRITIA.Maui.Shared.Model;
using NORRITIA.Maui.Shared.Repositorio;

namespace NORRITIA.Maui.Shared.Servico;

public class GerenciadorTransmissao<T> where T : SincronizacaoBase
{
    public Func<T, Task<RespostaBase>> PostAction { get; set; }
    
    private readonly IRepositorioTransmitir<T> _repositorioTransmitirJson;
    public event Action<GerenciadorTransmissao<T>, T> OnPost = (_, _) => {};

    private static bool IsConnected => Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet;
    
    public GerenciadorTransmissao(IRepositorioTransmitir<T> repositorioTransmitirJson)
    {
        _repositorioTransmitirJson = repositorioTransmitirJson;
    }

    public async Task EnviarPost(T entidade)
    {
        // The entity is saved before the connectivity check, so it is queued even when offline.
        _repositorioTransmitirJson.SalvarPost(entidade);
        await EnviarPostServidor(entidade);
    }

    private async Task EnviarPostServidor(T entidade)
    {
        // When offline, the post stays on disk for a later EnviarPendentePostAsync.
        if (!IsConnected) return;
        try
        {
            // A thrown exception or an unsuccessful response is swallowed and leaves the post on
            // disk for a later retry.
            var response = await PostAction(entidade);
            if (response.IsSucesso)
            {
                _repositorioTransmitirJson.RemoverPost(entidade);
                entidade.MarcarSincronizado();
                OnPost(this, entidade);
            }
        }
        catch (Exception)
        {
        }
    }

    public async Task EnviarPendentePostAsync()
    {
        if(!IsConnected) return;
        // Posts are read lazily and sent one after another, each awaited before the next file is
        // read.
        var posts = _repositorioTransmitirJson.ObterTodosPostAsync();
        foreach (var post in posts)
        {
            await EnviarPostServidor(post);
        }
    }

}
