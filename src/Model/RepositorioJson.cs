/*
 * Stores entities of one type as separate JSON files, one per Id, in a folder under
 * repositorio_arquivos. A data_atualizacao.txt file in the same folder holds the newest
 * DataAtualizacao seen. Saves, updates and removals by entity move that date forward, and
 * RemoverTodosAsync deletes every file and rewrites the date as default. Saves and updates raise
 * their events after the entity file is written. Static factories build nested folders for child
 * and catalog data, and Limpar deletes the files under the whole repository root.
 */
using System.Text.Json;
using NORRITIA.Maui.Shared.Repositorio;
using NORRITIA.Maui.Shared.Utils;

namespace NORRITIA.Maui.Shared.Model;

public class RepositorioJson<T> : IRepositorioArquivo<T> where T : ArquivoBase
{
    private readonly string _path;
    /// <summary>
    /// This file sits beside the entity files, so the *.* pattern in RemoverTodosAsync deletes it
    /// too before it is rewritten.
    /// </summary>
    private readonly string _pathDataAtualizacao;

    public static string PathRepositorioArquivo => Path.Combine(NORRITIAConstante.PathRoot, "repositorio_arquivos");
    public static string PathRepositorioArquivoEntidade => Path.Combine(NORRITIAConstante.PathRoot, "repositorio_arquivos", typeof(T).Name);

    public DateTimeOffset UltimaDataAtualizacao
    {
        get
        {
            // A missing, unreadable or malformed file yields default, which equals
            // DateTimeOffset.MinValue and so makes UltimaDataAtualizacaoNaoInformada true.
            if (File.Exists(_pathDataAtualizacao))
            {
                try
                {
                    return File.ReadAllText(_pathDataAtualizacao).ParseToDateTimeOffSet();
                }
                catch (Exception)
                {
                    
                }
            }

            return default;
        }
    }

    /// <summary>
    /// The default folder is the type name, the same path PathRepositorioArquivoEntidade gives.
    /// </summary>
    public RepositorioJson() : this(typeof(T).Name) { }
    
    public event Action<IRepositorioArquivo<T>, T> OnSalvou = (_, _) => { };

    public event Action<IRepositorioArquivo<T>, T> OnAtualizou = (_, _) => { };

    public event Action<IRepositorioArquivo<T>, T> OnDesativado = (_, _) => { };

    public RepositorioJson(string subDiretorio)
    {
        _path = Path.Combine(PathRepositorioArquivo,
            subDiretorio);

        _pathDataAtualizacao = Path.Combine(_path, "data_atualizacao.txt");
        
        // CreateDirectory also creates any missing parent folders, so factory paths with several
        // segments work.
        if (!Directory.Exists(_path))
            Directory.CreateDirectory(_path);
    }

    public async Task AtualizarAsync(T entity)
    {
        var json = JsonSerializer.Serialize(entity, new JsonSerializerOptions {PropertyNameCaseInsensitive = true});
        await File.WriteAllTextAsync(Path.Combine(_path, entity.NomeArquivo), json);
        // Unlike SalvarAsync, the event fires here before the update date is written.
        OnAtualizou(this, entity);
        await AtualizarDataAtualizacaoAsync(entity.DataAtualizacao);
    }

    /// <summary>
    /// The stored date is read from disk on every call through UltimaDataAtualizacao, so an entity
    /// dated earlier than the stored date writes nothing.
    /// </summary>
    private async Task AtualizarDataAtualizacaoAsync(DateTimeOffset dataAtualizacao, bool force = false)
    {
        // The stored date only moves forward unless force is set.
        if (dataAtualizacao > UltimaDataAtualizacao || force)
            await File.WriteAllTextAsync(_pathDataAtualizacao, dataAtualizacao.FormatarDataHoraFuso());
    }

    public async Task<T> ObterAsync(string id)
    {
        var path = Path.Combine(_path, ArquivoBase.ObterNomeArquivo(id));
        // Returns null when no file exists for the id.
        if (Path.Exists(path))
            return JsonSerializer.Deserialize<T>(await File.ReadAllTextAsync(path));
        return null;
    }

    public async Task<IList<T>> ObterTodosAsync()
    {
        // Only *.json files are read, so data_atualizacao.txt is skipped; every entity is loaded
        // into memory before the list is returned.
        var arquivos = Directory.EnumerateFiles(_path, "*.json");
        var entidades = new List<T>();

        foreach (var file in arquivos)
        {
            var json = await File.ReadAllTextAsync(file);
            var entidade = JsonSerializer.Deserialize<T>(json);
            entidades.Add(entidade);
        }

        return entidades;
    }

    public async Task RemoverTodosAsync()
    {
        var arquivos = Directory.EnumerateFiles(_path, "*.*");
        foreach (var file in arquivos)
        {
            File.Delete(file);
        }

        // force is required here, because default is never newer than a stored date and the old
        // date would otherwise remain.
        await AtualizarDataAtualizacaoAsync(default, true);
    }
    
    public bool Existe(string id)
    {
        return File.Exists(Path.Combine(_path, ArquivoBase.ObterNomeArquivo(id)));
    }

    public virtual async Task SalvarAsync(T entity)
    {
        var json = JsonSerializer.Serialize(entity, new JsonSerializerOptions {PropertyNameCaseInsensitive = true});
        await File.WriteAllTextAsync(Path.Combine(_path, entity.NomeArquivo), json);
        await AtualizarDataAtualizacaoAsync(entity.DataAtualizacao);
        OnSalvou(this, entity);
        // OnDesativado is raised in addition to OnSalvou whenever DataDesativacao holds a
        // non-default date.
        if (entity.Desativado) OnDesativado(this, entity);
    }

    public async Task RemoverAsync(T entity)
    {
        var path = Path.Combine(_path, entity.NomeArquivo);
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        // The date can still advance even when no file existed to delete.
        await AtualizarDataAtualizacaoAsync(entity.DataAtualizacao);
    }

    /// <summary>
    /// Removal by id leaves the stored update date untouched and raises no event.
    /// </summary>
    public async Task RemoverAsync(string id)
    {
        var path = Path.Combine(_path, ArquivoBase.ObterNomeArquivo(id));
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public static RepositorioJson<T> ObterRepositorioFilhoIndustria<TPai>(string idIndustria)
    {  
        // Nests the folder as parent type, then industry id, then T's name; for example, id 42
        // gives Parent/42/Child under repositorio_arquivos.
        return new RepositorioJson<T>(Path.Combine(typeof(TPai).Name, idIndustria, typeof(T).Name));
    }

    public static RepositorioJson<T> ObterRepositorioCatalago<TPai>(string idPesquisa, string idIndustria, string idPDV)
    {
        // Nests the folder by parent type, survey, industry and point-of-sale ids, then T's name.
        return new RepositorioJson<T>(Path.Combine(typeof(TPai).Name, idPesquisa, idIndustria, idPDV, typeof(T).Name));
    }

    public static void Limpar()
    {
        // Deletes the files for every entity type, but the directories stay in place.
        PathRepositorioArquivo.RemoverArquivosRecursivo();
    }
}
