/*
 * Walks the user through creating a sewer section: the upstream manhole is drawn or picked first,
 * then the downstream one, and then the section is sent to VX. The viewer calls NextStep again
 * after each user action, passing the picked node or the drawn temporary shape. NextStep returns
 * the next viewer mode, or null once the wizard has finished or been cancelled. Drawn node shapes
 * are gathered in an MQTransaction that is committed to VX. A SectionSender then waits on VX
 * updates until both nodes have ids and cover levels, and only then sends the section record.
 */
using CDLAB.Core.Logs;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.MQData;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using TatukGIS.NDK;
using PeldeVex.Forms.Draw;
using static CDLAB.Core.Translation;

namespace PeldeVex.Classes
{
	class SectionWizard
	{
		/// <summary>
		/// Used as the translation context for every prompt text passed to Txt.
		/// </summary>
		const string CLASS_NAME = "WinCanMapVX.Classes.SectionWizard";

		enum SectionWizardState
		{
			None,
			DrawingFirstPoint,
			DrawingOrPickingFirstPoint,
			DrawingSecondPoint,
			DrawingOrPickingSecondPoint
		}

		/// <summary>
		/// None means no step is in progress; a NextStep call from None starts a new run.
		/// </summary>
		private SectionWizardState state = SectionWizardState.None;
		private MQTransaction transaction = new MQTransaction();
		/// <summary>
		/// Holds senders that are still waiting for VX updates. Each sender removes itself when it
		/// raises SectionSent, and Reset also drops any that are already marked Sent.
		/// </summary>
		private readonly HashSet<SectionSender> sectionSenders = new HashSet<SectionSender>();
		private Section section;
		private Node firstNode;
		private Node secondNode;
		private TGIS_Shape firstNodeTemporaryShape;
		private bool isStrang;

		private readonly ISectionWizardDialogFactory sectionWizardDialogFactory;
		private readonly ILogger logger;

		internal MQTransaction Transaction => transaction;

		/// <summary>
		/// Describes the node whose shape must be drawn, and only in the two pure drawing states.
		/// Those states are reached only when the node is preset and has no centroid, so the node
		/// is never null there.
		/// </summary>
		internal MissingShapeItem NodeToDraw
		{
			get
			{
				switch (state)
				{
					case SectionWizardState.DrawingFirstPoint:
						return new MissingShapeItem(firstNode.Key, firstNode.Group, firstNode.AssetNumber, EntityType.Node);
					case SectionWizardState.DrawingSecondPoint:
						return new MissingShapeItem(secondNode.Key, secondNode.Group, secondNode.AssetNumber, EntityType.Node);
					default:
						return null;
				}

			}
		}

		public SectionWizard(ISectionWizardDialogFactory sectionWizardDialogFactory)
		{
			this.sectionWizardDialogFactory = sectionWizardDialogFactory;
			logger = Logger.Get<SectionWizard>(VXComponent.WinCanMapVX);
		}

		/// <summary>
		/// Deletes the upstream node's temporary shape and replaces the transaction. Nodes, section
		/// and state are cleared, so the next NextStep begins again with a prompt for the upstream
		/// manhole.
		/// </summary>
		internal void Reset(bool isStrang = false)
		{
			state = SectionWizardState.None;
			transaction = new MQTransaction();
			firstNodeTemporaryShape?.Delete();
			firstNodeTemporaryShape = null;

			sectionSenders.RemoveWhere(x => x.Sent);
			firstNode = null;
			secondNode = null;
			section = null;
			this.isStrang = isStrang;
		}

		/// <summary>
		/// Presetting the section and both nodes lets NextStep skip prompts: nodes that already
		/// have centroids are used as if the user had picked them.
		/// </summary>
		internal void ResetAndSetSection(Section section, Node upstreamNode, Node downstreamNode, bool isStrang = false)
		{
			Reset(false);
			this.isStrang = isStrang;
			this.section = section;
			firstNode = upstreamNode;
			secondNode = downstreamNode;
		}

		/// <summary>
		/// Each case checks the user's result for the current state and moves to the next state. It
		/// returns the viewer mode to switch to, or null when the run has ended or been cancelled.
		/// </summary>
		internal ExtendedViewerMode? NextStep(IVxConnector vxConnector, Node node = null, TGIS_Shape temporaryShape = null)
		{
			switch (state)
			{
				case SectionWizardState.None:
				{
					// Without a preset upstream node the user may either draw a new manhole or
					// pick an existing one.
					if (firstNode == null)
					{
						state = SectionWizardState.DrawingOrPickingFirstPoint;
						sectionWizardDialogFactory.ShowVXMessageBox(Txt(CLASS_NAME, "DrawPickUpstream", "Draw or pick upstream manhole"));
						return ExtendedViewerMode.sectionWizardDrawOrPick;
					}

					// A preset upstream node that already has a centroid needs no drawing. The
					// state is set so that the recursive call treats it as a picked node.
					if (firstNode.Centroid.HasValue)
					{
						state = SectionWizardState.DrawingOrPickingFirstPoint;
						return NextStep(vxConnector, firstNode);
					}

					state = SectionWizardState.DrawingFirstPoint;
					sectionWizardDialogFactory.ShowVXMessageBox(Txt(CLASS_NAME, "DrawUpstream", "Draw upstream manhole"));
					return ExtendedViewerMode.sectionWizardDraw;
				}
				case SectionWizardState.DrawingFirstPoint:
				{
					// A null shape means the drawing was abandoned, so the whole wizard is reset.
					if (temporaryShape == null)
					{
						Reset();
						return null;
					}

					logger.Info($"Section wizard sends shape of upstream node {firstNode?.Id} to VX");
					// Commits the drawn upstream shape to VX. A fresh transaction is then started
					// so that the downstream shape is committed on its own.
					vxConnector.CommitTransaction( transaction);
					transaction = new MQTransaction();

					temporaryShape.Delete();
					return HandleFirstPointCompleted(vxConnector);

				}
				case SectionWizardState.DrawingOrPickingFirstPoint:
				{
					if (node == null)
					{
						Reset();
					}
					else
					{
						// The temporary shape is kept here and deleted later by Reset, once the
						// section step has ended.
						firstNodeTemporaryShape = temporaryShape;
						firstNode = node;
						return HandleFirstPointCompleted(vxConnector);
					}

					break;
				}
				case SectionWizardState.DrawingSecondPoint:
				{
					if (temporaryShape == null)
					{
						Reset();
					}
					else
					{
						// Hands the drawn downstream shape to the pick state together with the
						// preset node, so the section step below runs straight away.
						state = SectionWizardState.DrawingOrPickingSecondPoint;
						return NextStep(vxConnector, secondNode, temporaryShape);
					}

					break;
				}
				case SectionWizardState.DrawingOrPickingSecondPoint:
				{
					// A null node means the user cancelled. Nothing is sent, and execution falls
					// through to the cleanup below.
					if (node != null)
					{
						MQSection mqSection = null;
					

						// With a preset section only the node shapes in the transaction are
						// committed. mqSection stays null, so no SectionSender is created.
						if (section != null)
						{
							logger.Info("Section wizard sends shape of nodes to VX");
							vxConnector.CommitTransaction( transaction);
						}
						else
						{
							// Without a preset section the dialog builds the new section. A null
							// result means nothing is sent or committed.
							using (var wizardForm = sectionWizardDialogFactory.GetWizardDialog())
								mqSection = wizardForm.GetMqSection(vxConnector, section?.Key, section?.Group, isStrang);
						}

						if (mqSection != null)
						{
							// The sender links the chosen upstream node to the node that was just
							// picked or drawn downstream.
							var senser = new SectionSender(vxConnector, firstNode, node, mqSection);
							sectionSenders.Add(senser);
							senser.SectionSent += (s, e) => sectionSenders.Remove(s as SectionSender);

							senser.Start();
							logger.Info("Section wizard sends shape of nodes to VX");
							vxConnector.CommitTransaction( transaction);
						}

					}

					// Both outcomes end the run: the downstream temporary shape is deleted and the
					// wizard returns to None.
					temporaryShape?.Delete();
					Reset();
					break;
				}
			}

			return null;
		}

		/// <summary>
		/// Works the same way for the downstream node as the None case does for the upstream node:
		/// prompt to draw or pick, treat a located node as picked, or require it to be drawn.
		/// </summary>
		private ExtendedViewerMode? HandleFirstPointCompleted(IVxConnector vxConnector)
		{
			if (secondNode == null)
			{
				state = SectionWizardState.DrawingOrPickingSecondPoint;
				sectionWizardDialogFactory.ShowVXMessageBox(Txt(CLASS_NAME, "DrawPickDownstream", "Draw or pick downstream manhole"));
				return ExtendedViewerMode.sectionWizardDrawOrPick;
			}

			if (secondNode.Centroid.HasValue)
			{
				state = SectionWizardState.DrawingOrPickingSecondPoint;
				return NextStep(vxConnector, secondNode);
			}

			state = SectionWizardState.DrawingSecondPoint;
			sectionWizardDialogFactory.ShowVXMessageBox(Txt(CLASS_NAME, "DrawDownstream", "Draw downstream manhole"));
			return ExtendedViewerMode.sectionWizardDraw;
		}

		/// <summary>
		/// Sends one section record to VX once both end nodes are known there. It retries on every
		/// VX update until it succeeds.
		/// </summary>
		private sealed class SectionSender
		{
			private Node firstNode;
			private Node secondNode;
			private readonly string key;
			private readonly string type;
			private readonly string group;
			private readonly Guid sectionId;
			private readonly IVxConnector connector;

			/// <summary>
			/// Maps each node key to its VX id, where Guid.Empty means VX has not yet assigned one.
			/// When both nodes share a key, they share a single entry.
			/// </summary>
			private readonly Dictionary<string, Guid> nodeKeyToId = new Dictionary<string, Guid>();
			private readonly ILogger logger = Logger.Get<SectionSender>(VXComponent.WinCanMapVX);

			public bool Sent { get; private set; }

			public SectionSender(IVxConnector vxConnector, Node firstNode, Node secondNode, MQSection section)
			{
				this.firstNode = firstNode;
				this.secondNode = secondNode;
				key = section.OBJ_Key;
				type = section.OBJ_Type;
				group = section.OBJ_Group;
				connector = vxConnector;
				sectionId = section.OBJ_PK;

				// A node without an id is looked up in VX by key. If that lookup returns null, the
				// node passed in is used instead.
				var secondNodeObj = (secondNode.Id == Guid.Empty
									? vxConnector.GetObjectByKey(secondNode)
									: secondNode) ?? secondNode;

				var downStream = secondNodeObj as Node;

				var firstNodeObj = (firstNode.Id == Guid.Empty
									? vxConnector.GetObjectByKey(firstNode)
									: firstNode) ?? firstNode;

				var upstream = firstNodeObj as Node;

				nodeKeyToId[downStream.Key] = downStream.Id;
				nodeKeyToId[upstream.Key] = upstream.Id;
			}

			/// <summary>
			/// Sends at once if possible; otherwise it subscribes to UpdateReady, and TrySend
			/// unsubscribes after a successful send.
			/// </summary>
			public void Start()
			{
				var sent = TrySend();

				if (sent) return;

				connector.UpdateReady += VxConnector_UpdateReady;
			}

			private void VxConnector_UpdateReady(object sender, UpdateReadyEventArgs e)
			{
				try
				{
					// Copies VX ids for this section's nodes from the update. A node object is
					// replaced only when the update gives it a centroid, so the shape can still be
					// built from located nodes.
					var relatedNodes = e.Package.Nodes
						.Where(x => nodeKeyToId.ContainsKey(x.Key));

					foreach (var node in relatedNodes)
					{
						nodeKeyToId[node.Key] = node.Id;

						if (!node.Centroid.HasValue) continue;

						if (node.Key == firstNode.Key)
							firstNode = node;

						if (node.Key == secondNode.Key)
							secondNode = node;
					}

					TrySend();
				}
				catch (Exception exc)
				{
					// The handler stays subscribed after an error, so the next update tries again.
					logger.Exception(exc, "Cannot send section \"" + key + "\" to VX");
				}
			}

			private bool TrySend()
			{
				// Both end nodes need a VX id and a cover level before the section can be sent;
				// otherwise the sender keeps waiting.
				if (nodeKeyToId[firstNode.Key] == Guid.Empty || nodeKeyToId[secondNode.Key] == Guid.Empty)
					return false;

				if (!firstNode.ChamberAtCoverLevel.HasValue || !secondNode.ChamberAtCoverLevel.HasValue)
					return false;

				// The section shape is derived from the two node objects through HandleFeature and
				// sent as a string.
				var record = new Dictionary<string, object>
				{
					["OBJ_PK"] = sectionId,
					["OBJ_Key"] = key,

					["OBJ_FromNode_REF"] = nodeKeyToId[firstNode.Key],
					["OBJ_ToNode_REF"] = nodeKeyToId[secondNode.Key],
					["OBJ_Shape_WKT"] = connector.HandleFeature(FeatureType.WktToDWKBConverter, null, null, firstNode, secondNode) as string
				};

				// Type and group are sent only when they are not null.
				if (type != null)
					record["OBJ_Type"] = type;

				if (group != null)
					record["OBJ_Group"] = group;

				// Unsubscribes before sending so that later updates cannot send the same section
				// again.
				connector.UpdateReady -= VxConnector_UpdateReady;
				logger.Info("Section wizard sends section " + key + " to VX");
				connector.SendToWinCanVX(EntityType.Section, record);
				Sent = true;
				SectionSent?.Invoke(this, EventArgs.Empty);

				return true;
			}

			public event EventHandler SectionSent;
		}
	}
}
