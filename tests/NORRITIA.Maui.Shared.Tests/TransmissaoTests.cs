/*
 * Exercises the send queue and GerenciadorTransmissao, with a PostAction that stands in for the
 * server and with the network state set by hand. The queue keeps its entries between instances, so
 * the constructor empties it and forces the network online. Each test then changes PostAction or
 * the network and checks what stays queued, what OnPost reported and the Sincronizado flag.
 */
using Microsoft.Maui.Networking;
using NORRITIA.Maui.Shared.DTO;
using NORRITIA.Maui.Shared.Repositorio;
using NORRITIA.Maui.Shared.Servico;

namespace NORRITIA.Maui.Shared.Tests;

public class TransmissaoTests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so this captures the network state
    /// before the constructor forces it to Internet, and Dispose restores it.
    /// </summary>
    private readonly NetworkAccess _rede = Connectivity.Current.NetworkAccess;
    private readonly RepositorioTransmitirJson<Cliente> _fila = new();
    private readonly GerenciadorTransmissao<Cliente> _gerenciador;
    private readonly List<Cliente> _enviados = new();

    public TransmissaoTests()
    {
        foreach (var cliente in _fila.ObterTodosPostAsync().ToList())
            _fila.RemoverPost(cliente);
        Connectivity.Current.NetworkAccess = NetworkAccess.Internet;
        _gerenciador = new GerenciadorTransmissao<Cliente>(_fila) { PostAction = _ => Task.FromResult(RespostaBase.Sucesso()) };
        _gerenciador.OnPost += (_, cliente) => _enviados.Add(cliente);
    }

    public void Dispose() => Connectivity.Current.NetworkAccess = _rede;

    /// <summary>
    /// Sorted so that the assertions don't depend on the order of the queue.
    /// </summary>
    private IEnumerable<string> IdsNaFila => _fila.ObterTodosPostAsync().Select(cliente => cliente.Id).Order();

    [Fact]
    public void Fila_GuardaSobrescreveERemove()
    {
        var removidos = new List<Cliente>();
        _fila.OnRemoveu += (_, cliente) => removidos.Add(cliente);
        var ana = new Cliente { Nome = "Ana" };

        // Saving the same entity twice overwrites its entry, and removing it twice raises
        // OnRemoveu only once.
        _fila.SalvarPost(ana);
        ana.Nome = "Ana Maria";
        _fila.SalvarPost(ana);
        Assert.Equal("Ana Maria", Assert.Single(_fila.ObterTodosPostAsync()).Nome);

        _fila.RemoverPost(ana);
        _fila.RemoverPost(ana);
        Assert.Empty(_fila.ObterTodosPostAsync());
        Assert.Same(ana, Assert.Single(removidos));
    }

    [Fact]
    public async Task EnviarPost_AceitoSaiDaFilaSincronizado()
    {
        var ana = new Cliente();

        // An accepted post takes the entity off the queue, marks it synchronized, sets its Data
        // and raises OnPost with that same instance.
        await _gerenciador.EnviarPost(ana);

        Assert.Empty(_fila.ObterTodosPostAsync());
        Assert.True(ana.Sincronizado);
        Assert.NotEqual(default, ana.Data);
        Assert.Same(ana, Assert.Single(_enviados));
    }

    [Fact]
    public async Task EnviarPost_RecusadoComFalhaOuSemRede_FicaNaFila()
    {
        // Covers three failures: an error response, a PostAction that throws (EnviarPost must not
        // let the exception out), and no network, where PostAction is never called. All three stay
        // queued, none reaches OnPost, and the refused one stays unsynchronized.
        var recusado = new Cliente();
        _gerenciador.PostAction = _ => Task.FromResult(RespostaBase.Erro("CPF inválido"));
        await _gerenciador.EnviarPost(recusado);

        var comFalha = new Cliente();
        _gerenciador.PostAction = _ => throw new HttpRequestException();
        await _gerenciador.EnviarPost(comFalha);

        var semRede = new Cliente();
        var chamadas = 0;
        _gerenciador.PostAction = _ =>
        {
            chamadas++;
            return Task.FromResult(RespostaBase.Sucesso());
        };
        Connectivity.Current.NetworkAccess = NetworkAccess.None;
        await _gerenciador.EnviarPost(semRede);

        Assert.Equal(0, chamadas);
        Assert.Equal(new[] { recusado.Id, comFalha.Id, semRede.Id }.Order(), IdsNaFila);
        Assert.Empty(_enviados);
        Assert.False(recusado.Sincronizado);
    }

    [Fact]
    public async Task EnviarPendentePostAsync_ReenviaAFilaSoComRede()
    {
        // Posts made offline are queued. A retry while still offline leaves both in the queue;
        // once online, the retry sends both and marks them synchronized.
        var clientes = new[] { new Cliente(), new Cliente() };
        Connectivity.Current.NetworkAccess = NetworkAccess.None;
        foreach (var cliente in clientes)
            await _gerenciador.EnviarPost(cliente);

        await _gerenciador.EnviarPendentePostAsync();
        Assert.Equal(2, IdsNaFila.Count());

        Connectivity.Current.NetworkAccess = NetworkAccess.Internet;
        await _gerenciador.EnviarPendentePostAsync();
        Assert.Empty(_fila.ObterTodosPostAsync());
        Assert.Equal(clientes.Select(cliente => cliente.Id).Order(), _enviados.Select(cliente => cliente.Id).Order());
        Assert.All(_enviados, cliente => Assert.True(cliente.Sincronizado));
    }
}
