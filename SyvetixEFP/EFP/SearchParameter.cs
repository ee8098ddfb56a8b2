namespace Syvetix.EFP
{
    /// <summary>
    /// A column name and the value a record must hold in it; a null value matches any record.
    /// </summary>
    public class SearchParameter
    {
        public SearchParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
