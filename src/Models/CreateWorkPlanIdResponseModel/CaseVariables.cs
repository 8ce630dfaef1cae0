using System.Collections.Generic;

namespace PrideRel.Models.CreateWorkPlanIdResponseModel
{
    /// <summary>The variables a case is created with: plain values, grids of rows and files.</summary>
    public class CaseVariables
    {
        public List<CaseVariable> caseVariable { get; set; }
        public List<CaseVariable3> fileVariables { get; set; }
        public List<CaseVariable2> gridVariable { get; set; }
    }

    public class CaseVariable
    {
        public string VariableName { get; set; }
        public string VariableValue { get; set; }
    }

    /// <summary>A grid: each row a list of named values.</summary>
    public class CaseVariable2
    {
        public string VariableName { get; set; }
        public List<CaseVariable>[] VariableValues { get; set; }
    }

    /// <summary>A file variable: each slot a list of files.</summary>
    public class CaseVariable3
    {
        public string FileVariableName { get; set; }
        public List<FileVariable>[] VariableValues { get; set; }
    }

    /// <summary>An uploaded document; FileContent is the file in base64.</summary>
    public class FileVariable
    {
        public string FieldName { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public string Extension { get; set; }
        public string FileContent { get; set; }
    }
}
