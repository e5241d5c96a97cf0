// Saves each client given as a name and CPF pair, sends it to a stand-in for the server and
// prints what is stored, what was sent and what is still queued.
using NORRITIA.Maui.Shared.DTO;
using NORRITIA.Maui.Shared.Model;
using NORRITIA.Maui.Shared.Repositorio;
using NORRITIA.Maui.Shared.Servico;
using NORRITIA.Maui.Shared.Utils;

var repositorio = new RepositorioJson<Cliente>();
var fila = new RepositorioTransmitirJson<Cliente>();
var gerenciador = new GerenciadorTransmissao<Cliente>(fila)
{
    // Stands in for the server, which refuses a client whose CPF is not valid.
    PostAction = cliente => Task.FromResult(cliente.Cpf.CPFValido() ? RespostaBase.Sucesso() : RespostaBase.Erro("CPF inválido"))
};
gerenciador.OnPost += (_, cliente) => Console.WriteLine($"Enviado: {cliente.Nome} {cliente.Cpf}");

for (var i = 0; i + 1 < args.Length; i += 2)
{
    var cliente = new Cliente { Nome = args[i], Cpf = args[i + 1] };
    await repositorio.SalvarAsync(cliente);
    await gerenciador.EnviarPost(cliente);
}

foreach (var cliente in await repositorio.ObterTodosAsync())
    Console.WriteLine($"Armazenado: {cliente.Nome} {cliente.Cpf}");

foreach (var cliente in fila.ObterTodosPostAsync())
    Console.WriteLine($"Na fila: {cliente.Nome} {cliente.Cpf}");

public class Cliente : SincronizacaoBase
{
    public string Nome { get; set; }
    public string Cpf { get; set; }
}
