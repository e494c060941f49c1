/*
 * Contract for an import step: check files at a path, then import a DriveList.
 */
namespace KnihaJizd.Interface
{
    using System.Collections.Generic;
    using KnihaJizd.Model;
    interface IImport
    {
        List<string> CheckFiles(string importPath);

        bool ImportData(DriveList driveList);
    }
}
