/*
 * Checks RepositorioJson<Cliente> against the files it writes: saving, reading, updating and
 * removing records, the events each step raises, the newest update date it keeps, and that child
 * repositories store records apart. Each test gets its own instance, whose constructor wipes every
 * stored file first, so no test sees another's records.
 */
using NORRITIA.Maui.Shared.Model;
using NORRITIA.Maui.Shared.Repositorio;
using NORRITIA.Maui.Shared.Utils;

namespace NORRITIA.Maui.Shared.Tests;

public class RepositorioJsonTests
{
    private readonly RepositorioJson<Cliente> _repositorio = new();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. The last test
    /// shows that Limpar deletes the files of all entity types and of child repositories, while
    /// keeping the folders.
    /// </summary>
    public RepositorioJsonTests() => RepositorioJson<Cliente>.Limpar();

    [Fact]
    public async Task SalvarAsync_GravaOArquivoQueObterAsyncLe()
    {
        var salvos = new List<Cliente>();
        _repositorio.OnSalvou += (_, cliente) => salvos.Add(cliente);
        var ana = new Cliente { Nome = "Ana", Cpf = "529.982.247-25" };

        await _repositorio.SalvarAsync(ana);

        // A saved record is written as <Id>.json in the entity's folder. Existe and ObterAsync
        // find it by that Id, and an unknown Id gives null and false rather than an exception.
        Assert.True(File.Exists(Path.Combine(RepositorioJson<Cliente>.PathRepositorioArquivoEntidade, $"{ana.Id}.json")));
        Assert.Equal("Ana", (await _repositorio.ObterAsync(ana.Id)).Nome);
        Assert.Equal(ana.Id, Assert.Single(await _repositorio.ObterTodosAsync()).Id);
        Assert.True(_repositorio.Existe(ana.Id));
        // OnSalvou hands over the very instance that was passed to SalvarAsync.
        Assert.Same(ana, Assert.Single(salvos));
        Assert.Null(await _repositorio.ObterAsync("desconhecido"));
        Assert.False(_repositorio.Existe("desconhecido"));
    }

    [Fact]
    public async Task OnDesativado_SoParaRegistroDesativado()
    {
        var desativados = new List<Cliente>();
        _repositorio.OnDesativado += (_, cliente) => desativados.Add(cliente);
        // Only a record with DataDesativacao set raises OnDesativado when saved; the plain Cliente
        // saved just before must not raise it.
        var desativado = new Cliente { DataDesativacao = NORRITIAExtensions.ObterData() };

        await _repositorio.SalvarAsync(new Cliente());
        await _repositorio.SalvarAsync(desativado);

        Assert.Same(desativado, Assert.Single(desativados));
    }

    [Fact]
    public async Task AtualizarAsync_ReescreveOArquivoEAvisa()
    {
        var atualizados = new List<Cliente>();
        _repositorio.OnAtualizou += (_, cliente) => atualizados.Add(cliente);
        var ana = new Cliente { Nome = "Ana" };
        await _repositorio.SalvarAsync(ana);

        ana.Nome = "Ana Maria";
        await _repositorio.AtualizarAsync(ana);

        Assert.Equal("Ana Maria", (await _repositorio.ObterAsync(ana.Id)).Nome);
        Assert.Same(ana, Assert.Single(atualizados));
    }

    [Fact]
    public async Task RemoverAsync_PorEntidadePorIdETodos()
    {
        var clientes = new[] { new Cliente(), new Cliente(), new Cliente() };
        foreach (var cliente in clientes)
            await _repositorio.SalvarAsync(cliente);

        // Removal works both by entity and by Id, leaving only the third record; RemoverTodosAsync
        // then empties the folder.
        await _repositorio.RemoverAsync(clientes[0]);
        await _repositorio.RemoverAsync(clientes[1].Id);

        Assert.Equal(clientes[2].Id, Assert.Single(await _repositorio.ObterTodosAsync()).Id);
        await _repositorio.RemoverTodosAsync();
        Assert.Empty(await _repositorio.ObterTodosAsync());
    }

    [Fact]
    public async Task UltimaDataAtualizacao_GuardaAMaisNovaSemVoltar()
    {
        IRepositorioArquivo<Cliente> repositorio = _repositorio;
        // The date only moves forward. Saving at 10 May 08:30 -03:00, then updating with 9 May and
        // removing with 8 May, still leaves 10 May. Removing with 11 May moves it to 11 May, so
        // saves, updates and removes all count.
        var data = new DateTimeOffset(2026, 5, 10, 8, 30, 0, TimeSpan.FromHours(-3));
        Assert.True(repositorio.UltimaDataAtualizacaoNaoInformada);

        await repositorio.SalvarAsync(new Cliente { DataAtualizacao = data });
        await repositorio.AtualizarAsync(new Cliente { DataAtualizacao = data.AddDays(-1) });
        await repositorio.RemoverAsync(new Cliente { DataAtualizacao = data.AddDays(-2) });
        Assert.Equal(data, repositorio.UltimaDataAtualizacao);

        await repositorio.RemoverAsync(new Cliente { DataAtualizacao = data.AddDays(1) });
        Assert.Equal(data.AddDays(1), repositorio.UltimaDataAtualizacao);

        // Unreadable text in data_atualizacao.txt makes the repository report the date as not
        // informed instead of failing.
        File.WriteAllText(Path.Combine(RepositorioJson<Cliente>.PathRepositorioArquivoEntidade, "data_atualizacao.txt"), "ilegível");
        Assert.True(repositorio.UltimaDataAtualizacaoNaoInformada);
    }

    /// <summary>
    /// In a zone west of UTC (São Paulo, UTC-3), clearing every record must reset the date to not
    /// informed, even though the saved date came from ObterData in that zone.
    /// </summary>
    [Fact]
    public Task RemoverTodosAsync_OesteDeUtc_VoltaANaoInformada() => Fuso.No("America/Sao_Paulo", async () =>
    {
        IRepositorioArquivo<Cliente> repositorio = _repositorio;
        await repositorio.SalvarAsync(new Cliente { DataAtualizacao = NORRITIAExtensions.ObterData() });

        await repositorio.RemoverTodosAsync();

        Assert.True(repositorio.UltimaDataAtualizacaoNaoInformada);
    });

    [Fact]
    public async Task RepositoriosFilhos_GuardamSeparadosDoTipoEUnsDosOutros()
    {
        // The type's own repository, two industry children with different keys and a catalog each
        // get one new record. Each must then list only its own record, so none of them reads
        // another's files.
        var repositorios = new[]
        {
            _repositorio,
            RepositorioJson<Cliente>.ObterRepositorioFilhoIndustria<Industria>("1"),
            RepositorioJson<Cliente>.ObterRepositorioFilhoIndustria<Industria>("2"),
            RepositorioJson<Cliente>.ObterRepositorioCatalago<Industria>("1", "1", "1"),
        };

        foreach (var repositorio in repositorios)
            await repositorio.SalvarAsync(new Cliente());

        foreach (var repositorio in repositorios)
            Assert.Single(await repositorio.ObterTodosAsync());
    }

    [Fact]
    public async Task Limpar_ApagaOsArquivosDeTodosOsTiposEMantemAsPastas()
    {
        await _repositorio.SalvarAsync(new Cliente());
        await new RepositorioJson<Industria>().SalvarAsync(new Industria());
        await RepositorioJson<Cliente>.ObterRepositorioFilhoIndustria<Industria>("1").SalvarAsync(new Cliente());

        RepositorioJson<Cliente>.Limpar();

        // After Limpar, no file is left anywhere under the shared root, yet the entity folder
        // still exists.
        Assert.Empty(Directory.EnumerateFiles(RepositorioJson<Cliente>.PathRepositorioArquivo, "*", SearchOption.AllDirectories));
        Assert.True(Directory.Exists(RepositorioJson<Industria>.PathRepositorioArquivoEntidade));
    }
}
