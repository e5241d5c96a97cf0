/*
 * Success response wrapping a result, created only through the Sucesso factory.
 */
namespace NORRITIA.Maui.Shared.DTO;

public class Resposta<T> : RespostaBase
{
    private Resposta(T resultado) => Resultado = resultado;

    public T Resultado { get; set; }

    public static Resposta<T> Sucesso(T resultado) => new(resultado);
}
