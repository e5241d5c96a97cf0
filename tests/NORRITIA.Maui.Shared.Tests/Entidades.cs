using NORRITIA.Maui.Shared.Model;
using NORRITIA.Maui.Shared.Repositorio;

// Every repository keeps its files under one folder, and some tests change the local time zone or
// the network state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NORRITIA.Maui.Shared.Tests;

public class Cliente : SincronizacaoBase
{
    public string Nome { get; set; }
    public string Cpf { get; set; }
}

public class Industria : ArquivoBase
{
}

public static class Fuso
{
    /// <summary>
    /// Runs the action with the process's local time zone set to the given one, then sets it back.
    /// </summary>
    public static async Task No(string fuso, Func<Task> acao)
    {
        var anterior = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", fuso);
        TimeZoneInfo.ClearCachedData();
        try
        {
            await acao();
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", anterior);
            TimeZoneInfo.ClearCachedData();
        }
    }
}
