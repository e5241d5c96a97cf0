using NORRITIA.Maui.Shared.Repositorio;
using NORRITIA.Maui.Shared.Utils;

namespace NORRITIA.Maui.Shared.Model;

/// <summary>
/// Record that tracks whether it has been sent to the server and when.
/// </summary>
public abstract class SincronizacaoBase : ArquivoBase
{
    /// <summary>
    /// Flag para controlar das sincronizações das entidades.
    /// </summary>
    public bool Sincronizado { get; set; }

    /// <summary>
    /// Data da sincronização 
    /// </summary>
    public DateTimeOffset Data { get; set; }

    public SincronizacaoBase() { }
    public SincronizacaoBase(string id) : base(id) { }
    public SincronizacaoBase(DateTimeOffset dataCriacao) : base(dataCriacao) { }
    
    /// <summary>
    /// Sets the sync time only in memory; saving it is left to the caller.
    /// </summary>
    public void MarcarSincronizado()
    {
        Sincronizado = true;
        Data = NORRITIAExtensions.ObterData();
    }
}
