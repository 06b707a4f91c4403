/*
 * Writes a fixed default XML form template to the given path, replacing any existing file through
 * File.CreateText. The form is 400 by 600 and holds captions and validation messages. It has two
 * controls: a "Depth to Invert" textbox bound to MCDDepthToInvert with default 0, and a "Node
 * Type" combobox bound to MCDType with items NOD and CON, defaulting to NOD.
 */
using System;
using System.IO;
using TatukGIS.NDK;

namespace PeldeVex.Classes
{
    class NodeTemplateDefaultSettingsHelper
    {
        public void CreateDefaultTemplate(string defaultTemplatePath)
        {
            using (StreamWriter templateFile = System.IO.File.CreateText(defaultTemplatePath))
            {
                templateFile.WriteLine(@"<?xml version=""1.0"" encoding=""utf-8""?>");
                // Everything is one line of XML. The x, y, w and h elements give each control's
                // position and size in the form.
                templateFile.WriteLine(@"<MiraculiXForm><formproperties><sizex>400</sizex><sizey>600</sizey><text>Manhole Entry</text><msgAskOverwrite>Do you want to overwrite the existing node?</msgAskOverwrite><msgNodenameRequired>Node name is required</msgNodenameRequired><msgCoordsystemRequired>Coordinate System is required</msgCoordsystemRequired><NameGroupCaption>Name</NameGroupCaption><AttributesGroupCaption>Attributes</AttributesGroupCaption><CoordsGroupCaption>Coords</CoordsGroupCaption><OkText>Ok</OkText><CancelText>Cancel</CancelText></formproperties><controls><label><x>10</x><y>24</y><text>Depth to Invert</text></label><textbox><miraculxname>MCDDepthToInvert</miraculxname><x>120</x><y>20</y><w>240</w><h>20</h><text>0</text></textbox><label><x>10</x><y>48</y><text>Node Type</text></label><combobox><miraculxname>MCDType</miraculxname><x>120</x><y>44</y><w>240</w><h>20</h><text>NOD</text><items><item>NOD</item> <item>CON</item></items></combobox></controls></MiraculiXForm>");
            }
        }
    }
}
