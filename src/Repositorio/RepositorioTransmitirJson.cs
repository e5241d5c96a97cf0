/*
 * Keeps pending posts as one JSON file per entity, named by Id, in a per-type post folder under
 * the app root. Saving the same Id again overwrites the earlier file. ObterTodosPostAsync reads
 * the files back lazily, and RemoverPost deletes one file and raises OnRemoveu.
 */
using System.Text.Json;
using NORRITIA.Maui.Shared.Model;

namespace NORRITIA.Maui.Shared.Repositorio;

public class RepositorioTransmitirJson<T> : IRepositorioTransmitir<T> where T : SincronizacaoBase
{
    /// <summary>
    /// The field is static, so every instance for the same T shares one folder.
    /// </summary>
    private static string _path = Path.Combine(NORRITIAConstante.PathRoot, "transmitir", typeof(T).Name);
    private string _pathPost = Path.Combine(_path, "post");

    public event Action<IRepositorioTransmitir<T>, T> OnRemoveu = (_, _) => { };

    public RepositorioTransmitirJson()
    {
        if (!Directory.Exists(_pathPost))
            Directory.CreateDirectory(_pathPost);
    }
    
    public void SalvarPost(T entidade)
    {
        var json = JsonSerializer.Serialize(entidade, new JsonSerializerOptions {PropertyNameCaseInsensitive = true});
        var path = Path.Combine(_pathPost, entidade.NomeArquivo);
        File.WriteAllText(path, json);
    }

    /// <summary>
    /// This is an iterator method: nothing is read until the caller enumerates, and each file is
    /// read only when its item is requested.
    /// </summary>
    public IEnumerable<T> ObterTodosPostAsync()
    {
        var arquivos = Directory.EnumerateFiles(_pathPost);
        foreach (var file in arquivos)
        {
            var json = File.ReadAllText(file);
            yield return JsonSerializer.Deserialize<T>(json);
        }
    }

    public void RemoverPost(T entidade)
    {
        var path = Path.Combine(_pathPost, entidade.NomeArquivo);
        // When no file exists nothing is raised, so OnRemoveu fires only after an actual deletion.
        if (!File.Exists(path)) return;
        File.Delete(path);
        OnRemoveu(this, entidade);
    }
}
