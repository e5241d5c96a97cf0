/*
 * Checks the shared helpers: success and error responses, CPF check digits, date formatting and
 * parsing, the local date that records are stamped with, enum descriptions, and whether a record
 * is active. Cases with dates pin exact strings and offsets so that a change in format or zone
 * handling shows up.
 */
using NORRITIA.Maui.Shared.DTO;
using NORRITIA.Maui.Shared.Utils;

namespace NORRITIA.Maui.Shared.Tests;

public class UtilsTests
{
    /// <summary>
    /// Only Aberta carries a description, so the enum covers both the attribute case and the null
    /// case.
    /// </summary>
    private enum Situacao
    {
        [DescricaoEnum("Em aberto")] Aberta,
        Fechada
    }

    [Fact]
    public void Resposta_SucessoSoSemMensagem()
    {
        var erro = RespostaBase.Erro("CPF inválido");
        var resposta = Resposta<int>.Sucesso(42);

        Assert.True(RespostaBase.Sucesso().IsSucesso);
        Assert.False(erro.IsSucesso);
        Assert.Equal("CPF inválido", erro.Mensagem);
        Assert.True(resposta.IsSucesso);
        Assert.Equal(42, resposta.Resultado);
    }

    /// <summary>
    /// Valid CPFs pass with or without punctuation. Changing the first check digit (-35), changing
    /// the second (-24), dropping a digit or passing an empty string all fail.
    /// </summary>
    [Theory]
    [InlineData("529.982.247-25", true)]
    [InlineData("12345670401", true)]
    [InlineData("529.982.247-35", false)]
    [InlineData("529.982.247-24", false)]
    [InlineData("529.982.247-2", false)]
    [InlineData("", false)]
    public void CPFValido_ConfereOsDoisDigitos(string cpf, bool valido)
    {
        Assert.Equal(valido, cpf.CPFValido());
    }

    [Fact]
    public void Datas_FormatadasELidasDeVolta()
    {
        // One instant at -03:00 drives every format: dd/MM/yyyy, yyyy-MM-dd for en-US, the date
        // with time, and ISO 8601 with offset. Parsing reads only the ISO form back, keeping the
        // -03:00 offset, while the Brazilian form throws.
        var data = new DateTimeOffset(2024, 1, 5, 8, 30, 15, TimeSpan.FromHours(-3));

        Assert.Equal("05/01/2024", data.FormatarData());
        Assert.Equal("05/01/2024", ((DateTimeOffset?)data).FormatarData());
        Assert.Null(((DateTimeOffset?)null).FormatarData());
        Assert.Equal("2024-01-05", data.DateTime.FormatarData_EnUS());
        Assert.Equal("05/01/2024 08:30:15", data.FormatarDataHora());
        Assert.Equal("2024-01-05T08:30:15-03:00", data.FormatarDataHoraFuso());
        Assert.Equal(data.Offset, "2024-01-05T08:30:15-03:00".ParseToDateTimeOffSet().Offset);
        Assert.Equal(data, "2024-01-05T08:30:15-03:00".ParseToDateTimeOffSet());
        Assert.Throws<FormatException>(() => "05/01/2024 08:30:15".ParseToDateTimeOffSet());
    }

    [Fact]
    public Task ObterData_LesteDeUtcNoHorarioDeVerao_UsaOFusoBaseNoMesmoInstante()
    {
        // Picks a zone that is in daylight saving time right now. ObterData, DataCriacao and the
        // Data set by MarcarSincronizado must all carry that zone's standard offset, for example
        // +01:00 rather than +02:00 in a Berlin summer, while still naming the current instant.
        var fuso = new[] { "Australia/Sydney", "Europe/Berlin" }
            .Select(TimeZoneInfo.FindSystemTimeZoneById)
            .First(zona => zona.IsDaylightSavingTime(DateTimeOffset.UtcNow));

        return Fuso.No(fuso.Id, () =>
        {
            var antes = DateTimeOffset.UtcNow;
            var cliente = new Cliente();
            cliente.MarcarSincronizado();

            foreach (var data in new[] { NORRITIAExtensions.ObterData(), cliente.DataCriacao, cliente.Data })
            {
                Assert.Equal(fuso.BaseUtcOffset, data.Offset);
                Assert.InRange(data, antes, DateTimeOffset.UtcNow);
            }

            return Task.CompletedTask;
        });
    }

    [Fact]
    public void ObterDescricao_DoAtributoOuNula()
    {
        Assert.Equal("Em aberto", Situacao.Aberta.ObterDescricao());
        Assert.Null(Situacao.Fechada.ObterDescricao());
    }

    /// <summary>
    /// A record counts as active only while DataDesativacao is null; setting it flips Ativo,
    /// Desativado and EstaAtivo together.
    /// </summary>
    [Fact]
    public void Ativo_SoSemDataDeDesativacao()
    {
        var cliente = new Cliente();
        Assert.True(cliente.Ativo);
        Assert.False(cliente.Desativado);
        Assert.True(cliente.DataDesativacao.EstaAtivo());

        cliente.DataDesativacao = NORRITIAExtensions.ObterData();
        Assert.False(cliente.Ativo);
        Assert.True(cliente.Desativado);
        Assert.False(cliente.DataDesativacao.EstaAtivo());
    }
}
