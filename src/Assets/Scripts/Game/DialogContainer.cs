using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Link between two dialog nodes. The first link of a container points at the dialog's first node.
/// </summary>
[Serializable]
public class NodeLinkData
{
    public string TargetNodeGuid;
}

/// <summary>
/// One line of a dialog: who says it, its text (or localization key) and the node that follows it.
/// </summary>
[Serializable]
public class DialogNodeData
{
    public string NodeGUID;
    public DialogSpeaker Speaker;
    public string DialogText;
    public string LocalizedDialogKey;
    public string MainOutputPortTargetGUID; // empty = last node of the dialog
}

/// <summary>
/// A whole dialog: its nodes and the links into them.
/// </summary>
[CreateAssetMenu(fileName = "DialogContainer", menuName = "Scriptable Objects/DialogContainer")]
public class DialogContainer : ScriptableObject
{
    public List<NodeLinkData> NodeLinks = new List<NodeLinkData>();
    public List<DialogNodeData> DialogNodeData = new List<DialogNodeData>();
}
