/*
 * Shared helpers for strings and dates: digit filtering, fixed-format date text, local time at the
 * standard offset, CPF check-digit validation, enum description lookup and recursive file
 * deletion.
 */
namespace NORRITIA.Maui.Shared.Utils;

public static class NORRITIAExtensions
{
    public static string SomenteNumeros(this string texto)
    {
        // An empty string yields an empty string.
        return new string(texto.Where(char.IsDigit).ToArray());
    }

    public static string FormatarData(this DateTimeOffset data)
    {
        return data.ToString("dd/MM/yyyy");
    }
    
    public static string FormatarData(this DateTimeOffset? data)
    {
        if(data is null)
            return null;
        return data.Value.ToString("dd/MM/yyyy");
    }
    
    public static string FormatarData_EnUS(this DateTime data)
    {
        return data.ToString("yyyy-MM-dd");
    }

    public static string FormatarDataHora(this DateTimeOffset data)
    {
        return data.ToString("dd/MM/yyyy HH:mm:ss");
    }
    
    
    /// <summary>
    /// Uses the same pattern that ParseToDateTimeOffSet reads back; fractions of a second are
    /// dropped.
    /// </summary>
    public static string FormatarDataHoraFuso(this DateTimeOffset data)
    {
        return data.ToString("yyyy-MM-ddTHH:mm:sszzz");
    }
    
    
    public static DateTimeOffset ParseToDateTimeOffSet(this string data)
    {
        // Throws FormatException for any text that does not match this exact pattern, including
        // text with fractional seconds.
        return DateTimeOffset.ParseExact(data, "yyyy-MM-ddTHH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture);
    }


    public static DateTimeOffset ObterData()
    {
        var agora = DateTimeOffset.Now;
        // During daylight saving, Now carries a different offset, so the same instant is
        // re-expressed at the zone's standard offset; for example, 00:00 at +01:00 becomes 23:00
        // at +00:00.
        if (agora.Offset != TimeZoneInfo.Local.BaseUtcOffset)
        {
            return agora.ToOffset(TimeZoneInfo.Local.BaseUtcOffset);
        }

        return agora;
    }

    public static bool EstaAtivo(this DateTimeOffset data)
    {
        // True only for a MinValue date part, the same test ArquivoBase.Ativo applies to
        // DataDesativacao.
        return data.DateTime == DateTime.MinValue;
    }

    public static bool CPFValido(this string cpf)
    {
        int[] multiplicador1 = [10, 9, 8, 7, 6, 5, 4, 3, 2];
        int[] multiplicador2 = [11, 10, 9, 8, 7, 6, 5, 4, 3, 2];

        // Formatting characters are stripped first, so input masked with dots and a dash is
        // accepted.
        cpf = cpf.SomenteNumeros();

        if (cpf.Length != 11)
            return false;

        var tempCpf = cpf[..9];
        var soma = 0;

        // The first check digit weights the first nine digits 10 down to 2. A remainder below 2
        // gives 0, otherwise the digit is 11 minus the remainder: a sum of 105 gives remainder 6,
        // so the digit is 5.
        for (var i = 0; i < 9; i++)
            soma += int.Parse(tempCpf[i].ToString()) * multiplicador1[i];

        var resultado = soma % 11;
        resultado = resultado < 2 ? 0 :  11 - resultado;

        var digito = resultado.ToString();
        tempCpf += digito;
        soma = 0;
        
        // The second digit applies the same rule over ten digits, including the first check digit,
        // with weights 11 down to 2.
        for (var i = 0; i < 10; i++)
            soma += int.Parse(tempCpf[i].ToString()) * multiplicador2[i];
        
        resultado = soma % 11;
        resultado = resultado < 2 ? 0 :  11 - resultado;
        // digito now holds both check digits as two characters, which are compared with the end of
        // the cleaned number.
        digito += resultado;
        
        return cpf.EndsWith(digito);
    }
    
    public static string ObterDescricao(this Enum valor)
    {
        var membros = valor.GetType().GetMember(valor.ToString());
        var atributos = membros[0].GetCustomAttributes(typeof(DescricaoEnumAttribute), false);
        // Returns null when the member carries no DescricaoEnumAttribute.
        if (atributos.Length == 0)
            return null;
        return ((DescricaoEnumAttribute)atributos[0]).Descricao;
    }
    
    /// <summary>
    /// Deletes the files in every subfolder but keeps the directories; a missing root does nothing.
    /// </summary>
    public static void RemoverArquivosRecursivo(this string diretorio)
    {
        if(!Directory.Exists(diretorio))
            return;
        
        foreach (string arquivo in Directory.GetFiles(diretorio))
        {
            File.Delete(arquivo);
        }
        
        foreach (string dir in Directory.GetDirectories(diretorio))
        {
            RemoverArquivosRecursivo(dir);
        }
    }
}
