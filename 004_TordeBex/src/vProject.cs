/*
 * Wrapper types arrange a project tree for display: a vProject holds named vActionGroup lists of
 * vIdea objects, and each vIdea holds its vAction items. Every Name and colour property reads
 * straight through to the wrapped model object, so that object must be assigned before a binding
 * reads it, or the getter throws a NullReferenceException.
 */
using System;
using System.Collections.Generic;
using TalriVel.Models;

namespace TordeBex
{
    public class vProject
    {
        public Guid ID;

        public Project Project;

        public string Name 
        { 
            get 
            { 
                return Project.Name; 
            } 
        }

        public List<vActionGroup> vActionGroup { get; set; } = new List<vActionGroup>();
    }


    public class vActionGroup
    {
        public string Name { get; set; }

        public List<vIdea> vIdeas { get; set; } = new List<vIdea>();
    }


    public class vIdea
    {
        public Guid ID;

        public Idea Idea;


        public string Name
        {
            get
            {
                // The name is computed from the idea on every read, not stored.
                return Idea.GetNumberVersionName();
            }
        }

        public List<vAction> vActions { get; set; } = new List<vAction>();
    }


    public class vAction
    {
        public Guid ID;
        public TalriVel.Models.Action Action;


        public string Name
        {
            get
            {
                return Action.DescriptionShort;
            }
        }

        public string DueDate_Foreground
        {
            get
            {
                return Action.DueDate_Foreground;
            }
        }
    }
}
