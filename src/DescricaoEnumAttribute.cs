/// <summary>
/// Attaches a text description to an enum field, which ObterDescricao reads.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class DescricaoEnumAttribute : Attribute
{
    public string Descricao { get; set; }

    public DescricaoEnumAttribute(string descricao)
    {
        Descricao = descricao;
    }
}
