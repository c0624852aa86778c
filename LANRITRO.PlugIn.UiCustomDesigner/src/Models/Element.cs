/*
 * Models one node of a tree of designer elements, holding position, names, type, an editable flag
 * and child elements. The copy constructor clones a whole subtree, and Add places a new child
 * under the node whose Id matches, searching depth-first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using LANRITRO.PlugIn.UiCustomDesigner.ViewModels;

namespace LANRITRO.PlugIn.UiCustomDesigner.Models
{
    [DebuggerDisplay("Type({Type}) Id({Id}) DisplayName({DisplayName}) Identifier({Identifier} {PositionX}/{PositionY})")]
    public class Element
    {
        public int PositionX{get;set;}
        public int PositionY{get;set;}
        public string DisplayName { get; set; }
        public string Id { get; set; }
        public string Type { get; set; }
        public bool IsEditable { get; set; }

        public IList<Element> Elements { get; set; }

        public string Identifier { get; set; }

        /// <summary>
        /// Each new element gets a fresh GUID Id and an empty child list, so Elements starts
        /// non-null.
        /// </summary>
        public Element()
        {
            Id=System.Guid.NewGuid().ToString();
            Elements=new List<Element>();
        }

        /// <summary>
        /// Chaining to this() means a copy gets a new Id instead of the source's Id, and every Id
        /// in the copied subtree is new too.
        /// </summary>
        public Element(Element element):this(){
            if(element==null){
                throw new ArgumentNullException(nameof(element));
            }

            PositionX=element.PositionX;
            PositionY=element.PositionY;
            DisplayName=element.DisplayName;
            Type=element.Type;
         IsEditable=element.IsEditable;
            Identifier=element.Identifier;

            // Calling this constructor again for each child deep-copies the whole subtree instead
            // of sharing child objects.
            for(var i=0;i<element.Elements.Count;i++){
                Elements.Add(new Element(element.Elements[i]));
            }
        }

        /// <summary>
        /// Returns true once some node with the matching Id has taken the element; a null element
        /// returns false without searching. For a root R with children A and B, Add(x, B.Id)
        /// searches A's subtree, finds no match, then adds x to B and stops.
        /// </summary>
        public bool Add(Element element, string id){
            var ok=false;
            if(element!=null){
                if(Id==id){
                    Elements.Add(element);
                    ok=true;
                }
                else{
                    for(var i=0;i<Elements.Count;i++){
                        ok=
                        Elements[i].Add(element,id);
                        if(ok){
                            break;
                        }
                    }
                }
           }

            return ok;
        }
    }
}
