using System.Text.Json.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;
using NORRITIA.Maui.Shared.Utils;

namespace NORRITIA.Maui.Shared.Repositorio;

/// <summary>
/// Base for records stored as one JSON file named after the Id.
/// </summary>
public abstract class ArquivoBase : ObservableObject
{
    /// <summary>
    /// Identificador
    /// </summary>
    public string Id { get; set; }
    
    /// <summary>
    /// Data de criação do registro no servidor
    /// </summary>
    public DateTimeOffset DataCriacao { get; set; }

    /// <summary>
    /// Data da última atualização do servidor
    /// </summary>
    public DateTimeOffset DataAtualizacao { get; set; }
        
    
    /// <summary>
    /// Data de desativação do registro 
    /// </summary>
    public DateTimeOffset DataDesativacao { get; set; }

    /// <summary>
    /// Propriedade para validar se o arquivo está ativo "Desativado :("
    /// </summary>
    public bool Ativo => DataDesativacao.DateTime == DateTime.MinValue;
    
    /// <summary>
    /// Propriedade para validar se o arquivo está desativado "Ativado :)"
    /// </summary>

    public bool Desativado => !Ativo;

    /// <summary>
    /// Nome do arquiv de acordo com o ID, ainda que não um GUID, para o servidor
    /// usar outro identificado para gerar a chave primária. 
    /// </summary>
    [JsonIgnore]
    public string NomeArquivo => ObterNomeArquivo(Id);

    /// <summary>
    /// DataCriacao is set to the current time from ObterData.
    /// </summary>
    protected ArquivoBase(string id, DateTimeOffset dataAtualizacao, DateTimeOffset dataDesativacao)
    {
        Id = id;
        DataAtualizacao = dataAtualizacao;
        DataDesativacao = dataDesativacao;
        DataCriacao = NORRITIAExtensions.ObterData();
    }
    
    protected ArquivoBase(string id)
    {
        Id = id;
        DataCriacao = NORRITIAExtensions.ObterData();
    }

    /// <summary>
    /// This overload leaves DataAtualizacao and DataDesativacao at default, so the record is
    /// active.
    /// </summary>
    protected ArquivoBase(string id, DateTimeOffset dataCriacao)
    {
        Id = id;
        DataCriacao = dataCriacao;
    }
    
    protected ArquivoBase()
    {
        Id = Guid.NewGuid().ToString();
        DataCriacao = NORRITIAExtensions.ObterData();
    }

    /// <summary>
    /// Generates a new GUID for the Id and keeps the given creation date.
    /// </summary>
    protected ArquivoBase(DateTimeOffset dataCriacao) : this(Guid.NewGuid().ToString(), dataCriacao) { }

    internal static string ObterNomeArquivo(string id) => $"{id}.json";
}
