// Stand-in for the server's dataflow service: dataflows kept as flows/<id>.dflow.xml of its data folder.
using System;
using System.IO;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class DataflowService : IDataflowService
    {
        private const string Extension = ".dflow.xml";

        public string ExportDataflowByID(string id)
        {
            string file = ServerData.FlowFile(id, Extension);
            if (!File.Exists(file))
            {
                throw new ArgumentException("There is no dataflow '" + id + "'.");
            }
            return File.ReadAllText(file);
        }
    }
}
