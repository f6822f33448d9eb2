/*
 * Task kinds with explicit values. 17 and 18 are unused, so casting either gives an unnamed
 * TaskType. UpdateFilesAtomTask and UpdateFilesCWTask both return UpdateFiles from Type, and
 * UpdateSimulationAtomTask returns UpdateCosmosWorks.
 */
namespace SolidWorks.DTS.Common
{
    public enum TaskType
    {
        None = 0,
        UpdateFiles = 1,
        UpdateAssociatedFiles = 2,
        PrintFiles = 3,
        Create_Drawings = 4,
        Convert_FHLR_Views = 5,
        ImportFiles = 6,
        ExportFiles = 7,
        UpdateCustomProperty = 8,
        RunCustomTask = 9,
        Create_Edrawings = 10,
        UpdateCosmosWorks = 11,
        UpdatePdmworks = 12,
        PrintPdmworks = 13,
        DesignChecker = 14,
        RNDR_Anim_File = 15,
        RNDR_Anim_Avi = 16,
        FileConversion = 19,
        QualityChecker = 20,
        PV_RNDR_Anim_File = 21,
        Build_ECAD = 22,
        GENERATE_DERIVED_OUTPUT = 23,
        ExperienceTransition = 24,
        Dissection = 25,
        ExportPdmworks = 26
    }
}
