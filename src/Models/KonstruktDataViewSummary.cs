/*
 * Serializable name, alias and optional group of a data view, written under camel-case data
 * contract member names.
 */
using System.Runtime.Serialization;

namespace Konstrukt.Models;

[DataContract(Name = "konstruktDataViewSummary")]
public class KonstruktDataViewSummary
{
    [DataMember(Name = "name")]
    public string Name { get; set; } = null!;

    [DataMember(Name = "alias")]
    public string Alias { get; set; } = null!;

    [DataMember(Name = "group")]
    public string? Group { get; set; }
}
