/*
 * Exercises the factory file-management facade against a folder-based remote back end defined here
 * and the built-in local one. The constructor registers FolderBackEnd through the static
 * FactoryFileManagementSystem.Initialize, and every test shares that registration. Dispose
 * re-initializes without it before deleting both temp folders. FolderBackEnd claims paths by the
 * prefix of its remote root. It writes "latest" into each file it fetches and records every
 * retrieve, check-out, revert and pre-workflow call in public lists, so tests can assert on what
 * the dispatcher and reference provider asked of it. AssemblySniffer gives each .iam file a
 * one-child tree that points at the .ipt of the same name.
 */
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.FileManagementSystem.Common.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Autodesk.Factory.Tests.FileManagement
{
    /// <summary>A remote back end of the test's own: it claims every path under its root and fetches missing files.</summary>
    internal class FolderBackEnd : IFileManagementSystem
    {
        /// <summary>
        /// Prefix that decides ownership: AreFilesManaged accepts a batch only when every path
        /// starts with it, compared case-insensitively, so an upper-cased copy of a claimed path is
        /// still claimed.
        /// </summary>
        public string Root;
        /// <summary>
        /// Returned by IsActive; the dispatch test turns it off to show the dispatcher passing over
        /// this back end.
        /// </summary>
        public bool Active = true;
        /// <summary>
        /// Makes NeedUpdateFile report an update even for files that exist; RetrieveFiles clears it
        /// after any fetch.
        /// </summary>
        public bool Stale;
        /// <summary>
        /// Every path passed to RetrieveFiles, in call order, with repeats kept.
        /// </summary>
        public List<string> Retrieved = new List<string>();
        /// <summary>
        /// Paths made editable. CanFilesBeEditable is true only when every asked path is already
        /// here, so a file counts as editable only after SetFilesEditable has taken it.
        /// </summary>
        public List<string> CheckedOut = new List<string>();
        public List<string> Reverted = new List<string>();
        /// <summary>
        /// Settings received by PreWorkflowAction, kept by reference so a test can check that the
        /// same instance arrived.
        /// </summary>
        public List<FileManageActionExecuteSettings> PreWorkflow = new List<FileManageActionExecuteSettings>();

        public string SystemName => "Folder";
        public bool IsAvailable() => true;
        public bool IsActive() => Active;
        /// <summary>
        /// A null path makes the whole batch unmanaged instead of throwing.
        /// </summary>
        public bool AreFilesManaged(string[] paths) => paths.All(p => p != null && p.StartsWith(Root, StringComparison.OrdinalIgnoreCase));
        public bool CanFilesBeEditable(string[] paths, bool silentMode) => paths.All(CheckedOut.Contains);
        public bool SetFilesEditablePreCheck(string[] paths, bool silentMode) => true;
        public bool SetFilesEditable(string[] paths, bool silentMode) { CheckedOut.AddRange(paths); return true; }
        public bool CanFilesBeSaved(ManagedFileNode[] nodes, bool silentMode) => true;
        public bool SaveFiles(ManagedFileNode[] nodes, bool keep, bool silentMode) => true;
        public bool CanFilesBeRetrieved(string[] paths, bool silentMode) => true;
        /// <summary>
        /// Fetches by writing the text "latest" into each path, creating or overwriting it; the
        /// parent folder must exist or File.WriteAllText throws. Returns the input array itself as
        /// the fetched set.
        /// </summary>
        public string[] RetrieveFiles(string[] paths, bool silentMode, bool force, bool children)
        {
            foreach (var p in paths) { File.WriteAllText(p, "latest"); Retrieved.Add(p); }
            Stale = false;
            return paths;
        }
        public bool CanFilesBeReverted(string[] paths, bool silentMode) => true;
        public bool RevertFiles(string[] paths, bool silentMode) { Reverted.AddRange(paths); return true; }
        public bool IsRemote() => true;
        /// <summary>
        /// True when flagged stale or when the file is absent locally; the reason is set to "stale"
        /// even when false is returned.
        /// </summary>
        public bool NeedUpdateFile(string path, out string reason) { reason = "stale"; return Stale || !File.Exists(path); }
        public IDisposable GetDocCloseBehaviorOverrider() => null;
        public void PreWorkflowAction(FileManageActionExecuteSettings settings) => PreWorkflow.Add(settings);
        public void PostWorkflowAction(string activeDocFilePath) { }
    }

    /// <summary>A primary sniffer of the test's own for Inventor assemblies; an assembly references its parts.</summary>
    internal class AssemblySniffer : IFileReferenceSniffer
    {
        public string SnifferName => "Assembly";
        public string HandleExt => ".iam";
        public LayoutFileType HandleLayoutFileType => LayoutFileType.CAD;
        /// <summary>
        /// Ignores the filter and never touches the disk: the root is typed INV_Layout and gets
        /// exactly one child whose path is the input with its extension swapped, e.g. line.iam
        /// gives line.ipt.
        /// </summary>
        public ManagedFileNode CollectRelatedFileNodes(string path, FactoryFileFilterSetting filter)
        {
            var node = new ManagedFileNode { LocalFilePath = path, FactoryFileType = FactoryFileType.INV_Layout };
            node.Children.Add(new ManagedFileReference { ChildNode = new ManagedFileNode { LocalFilePath = Path.ChangeExtension(path, ".ipt") } });
            return node;
        }
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so the constructor and Dispose bracket every
    /// test and each one gets fresh temp folders.
    /// </summary>
    public class FileManagementTests : IDisposable
    {
        /// <summary>
        /// Files under m_remote are claimed by the folder back end; files under m_local fall to the
        /// local one.
        /// </summary>
        private readonly TempFolder m_local = new TempFolder();
        private readonly TempFolder m_remote = new TempFolder();
        private readonly FolderBackEnd m_backEnd;

        public FileManagementTests()
        {
            m_backEnd = new FolderBackEnd { Root = m_remote.Path };
            // No primary sniffer and no extra sniffers; the first test checks that the back end
            // passed here is listed ahead of Local.
            FactoryFileManagementSystem.Initialize(null, new List<IFileReferenceSniffer>(), m_backEnd);
        }

        public void Dispose()
        {
            // Resets the shared static registration to one without the folder back end before that
            // back end's folder is deleted, so a later test does not inherit it.
            FactoryFileManagementSystem.Initialize(null, new List<IFileReferenceSniffer>());
            m_local.Dispose();
            m_remote.Dispose();
        }

        [Fact]
        public void Initialize_RegistersGivenBackEndsBeforeTheLocalOne()
        {
            var systems = FactoryFileManagementSystem.RegisteredFileManagementSystems.ToList();
            // The names are compared in sequence, so this also checks that the passed back end
            // comes before Local.
            Assert.Equal(new[] { "Folder", "Local" }, systems.Select(s => s.SystemName));

            // A null primary sniffer leaves the data-file sniffer working.
            string data = m_local.File("plant.LayoutData");
            var nodes = FactoryReferenceProvider.CollectFileNodes(data, new FactoryFileFilterSetting()).ToList();
            // Assert.Single fails unless exactly one node comes back, and that node must be typed
            // DATA.
            Assert.Equal(FactoryFileType.DATA, Assert.Single(nodes).FactoryFileType);
        }

        [Fact]
        public void Dispatch_FirstActiveClaimingBackEndWins_DuplicatesDropped_UnclaimedAbsent()
        {
            string remoteFile = m_remote.File("a.dwg");
            string localFile = m_local.File("b.dwg");
            string nowhere = m_local.Combine("missing.dwg");

            // Four inputs: the remote file, the same path upper-cased, an existing local file, and
            // a path that exists nowhere. The case-insensitive duplicate is expected to be
            // dropped, and the nonexistent path to land under no back end.
            var dict = FactoryFileSystemDispather.DispatchFiles(new[] { remoteFile, remoteFile.ToUpperInvariant(), localFile, nowhere });

            // Only two keys: the missing path is outside the remote root, and the local back end
            // refuses files that do not exist (see the next test).
            Assert.Equal(2, dict.Count);
            Assert.Equal(new[] { remoteFile }, dict[m_backEnd]);
            Assert.Equal(new[] { localFile }, dict.Single(kv => kv.Key.SystemName == "Local").Value);

            // An inactive back end is passed over: the local one takes the existing file.
            m_backEnd.Active = false;
            Assert.Equal("Local", FactoryFileSystemDispather.SelectFileManageSystemForFile(remoteFile).SystemName);
        }

        [Fact]
        public void LocalBackEnd_ClaimsExistingFiles_ClearsReadOnlySilently_NeverRetrieves()
        {
            var local = new LocalManagementSystem();
            string file = m_local.File("c.dwg");
            Assert.True(local.AreFilesManaged(new[] { file }));
            // A single missing path is enough to refuse the whole batch.
            Assert.False(local.AreFilesManaged(new[] { file, m_local.Combine("gone.dwg") }));

            File.SetAttributes(file, FileAttributes.ReadOnly);
            // A read-only file is reported as not editable, yet the pre-check and SetFilesEditable
            // succeed in silent mode and clear the attribute.
            Assert.False(local.CanFilesBeEditable(new[] { file }, true));
            Assert.True(local.SetFilesEditablePreCheck(new[] { file }, true));
            Assert.True(local.SetFilesEditable(new[] { file }, true));
            Assert.False(new FileInfo(file).IsReadOnly);

            // The local back end has nothing to fetch or revert: retrieval gives an empty array
            // and both revert calls fail, while saving an empty node array succeeds.
            Assert.False(local.CanFilesBeRetrieved(new[] { file }, true));
            Assert.Empty(local.RetrieveFiles(new[] { file }, true, true, true));
            Assert.False(local.CanFilesBeReverted(new[] { file }, true));
            Assert.False(local.RevertFiles(new[] { file }, true));
            Assert.True(local.SaveFiles(new ManagedFileNode[0], false, true));
        }

        [Fact]
        public void CompanionFiles_AreCollectedIntoTheTree_MissingOnesRetrieved()
        {
            // Re-registers with AssemblySniffer as the primary sniffer; Dispose resets this
            // afterward.
            FactoryFileManagementSystem.Initialize(new AssemblySniffer(), new List<IFileReferenceSniffer>(), m_backEnd);
            string layout = m_remote.File("line.iam");
            // The .ipt and .dwg exist on disk; the .nwf and .LayoutData companions do not.
            m_remote.File("line.ipt");
            string dwg = m_remote.File("line.dwg");

            // Linked paths come back in the order .dwg, .nwf, .LayoutData, all beside the layout
            // with its base name, whether or not they exist yet.
            Assert.Equal(new[] { dwg, m_remote.Combine("line.nwf"), m_remote.Combine("line.LayoutData") },
                FactoryFileManagementSystem.GetLinkedFilePaths(layout, false, true));

            // With RetrieveMissingFile on, missing companions are fetched through the folder back
            // end before they are sniffed.
            var nodes = FactoryReferenceProvider.CollectFileNodes(layout, new FactoryFileFilterSetting { RetrieveMissingFile = true }).ToList();

            var paths = nodes.Select(n => n.LocalFilePath).ToList();
            // Only the primary tree and the data-file node come out; the primary node comes first.
            Assert.Equal(new[] { layout, m_remote.Combine("line.LayoutData") }, paths);
            Assert.True(nodes[0].IsPrimary);
            Assert.False(nodes[1].IsPrimary);
            // The single child comes from AssemblySniffer swapping .iam for .ipt.
            Assert.Equal(m_remote.Combine("line.ipt"), nodes[0].Children.Single().ChildNode.LocalFilePath);
            // The .LayoutData node could only be sniffed because the back end created that file
            // first.
            Assert.Contains(m_remote.Combine("line.LayoutData"), m_backEnd.Retrieved);
            // The .dwg stands on disk and the unrecognized sniffer skips it; the missing .nwf is fetched but has no sniffer.
            Assert.True(File.Exists(m_remote.Combine("line.nwf")));

            // Without retrieval and without linked files only the primary tree is given.
            var primaryOnly = FactoryReferenceProvider.CollectFileNodes(layout, new FactoryFileFilterSetting { IncludeLinkedFile = false }).ToList();
            Assert.Equal(new[] { layout }, primaryOnly.Select(n => n.LocalFilePath));
        }

        [Fact]
        public void Facade_PathRules_AndDelegationToTheManagingBackEnd()
        {
            // hall.nwf is not created, so the path rules below work on the name alone.
            string notYetThere = m_remote.Combine("hall.nwf");
            // A .nwf path counts as a layout file even before it exists; a .txt path does not.
            Assert.True(FactoryFileManagementSystem.IsFactoryLayoutFile(notYetThere));
            Assert.False(FactoryFileManagementSystem.IsFactoryLayoutFile(m_remote.Combine("hall.txt")));
            // Both derivations keep the folder and base name and swap only the extension: hall.nwf
            // gives hall.LayoutData and, with ACAD_FILE_EXT, hall.dwg.
            Assert.Equal(m_remote.Combine("hall.LayoutData"), FactoryFileManagementSystem.GetDataFilePath(notYetThere));
            Assert.Equal(m_remote.Combine("hall.dwg"), FactoryFileManagementSystem.GetTargetFilePathWithExt(notYetThere, FactoryFileManagementSystem.ACAD_FILE_EXT));

            // Missing locally: the remote back end fetches it.
            Assert.True(FactoryFileManagementSystem.UpdateFileToLatest(notYetThere, true, true));
            // This content shows that the folder back end's RetrieveFiles wrote the file.
            Assert.Equal("latest", File.ReadAllText(notYetThere));

            Assert.True(FactoryFileManagementSystem.MakeFileEditable(notYetThere, true));
            // The path reached SetFilesEditable exactly once.
            Assert.Equal(new[] { notYetThere }, m_backEnd.CheckedOut);
            // A file nobody manages counts as editable.
            Assert.True(FactoryFileManagementSystem.MakeFileEditable(m_local.Combine("new.dwg"), true));

            // Revert and pre-workflow calls go to the managing folder back end, which logs them.
            Assert.True(FactoryFileManagementSystem.RevertFiles(new[] { notYetThere }, true));
            Assert.Equal(new[] { notYetThere }, m_backEnd.Reverted);

            var settings = new FileManageActionExecuteSettings();
            FactoryFileManagementSystem.PreWorkflowAction(settings);
            // Assert.Same checks that the very instance arrived.
            Assert.Same(settings, Assert.Single(m_backEnd.PreWorkflow));
        }
    }
}
