/*
 * Outcome of an operation where a null or empty Mensagem means success: Erro sets the message, and
 * Sucesso leaves it unset.
 */
namespace NORRITIA.Maui.Shared.DTO;

public class RespostaBase
{
    public bool IsSucesso => string.IsNullOrEmpty(Mensagem);
    public string Mensagem { get; set; }

    protected RespostaBase(string mensagem) => Mensagem = mensagem;
    
    protected RespostaBase() { }
    
    public static RespostaBase Erro(string mensagem) => new(mensagem);
    
    public static RespostaBase Sucesso() => new();
}
