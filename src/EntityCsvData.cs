/*
 * Row base for entities that carry a name and a model ID.
 */
using UnityEngine;

public class EntityCsvData:BaseCsvData
{
    public string Name { get; set; }

    public int ModelID { get; set; }
}
