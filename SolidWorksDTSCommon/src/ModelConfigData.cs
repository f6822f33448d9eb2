/*
 * Holds figures for one named configuration: a feature count, failed features as a single string,
 * an edge count and an array of mass property numbers. It is a data contract, so all five values
 * are serialized through their properties.
 */
using System.Runtime.Serialization;

namespace SolidWorks.DTS.Common
{
    [DataContract]
    public class ModelConfigData
    {
        private string config;
        private int features;
        private string failedFeatures;
        private int edges;
        private double[] massProperties;

        public ModelConfigData()
        {
            // Starts as twelve zeros. The setter accepts an array of any length or null, and a
            // deserialized object gets whatever array was sent because the serializer skips this
            // constructor. Readers cannot assume twelve entries.
            this.massProperties = new double[12];
        }

        [DataMember]
        public string Configuration
        {
            get { return this.config; }
            set { this.config = value; }
        }

        [DataMember]
        public int Features
        {
            get { return this.features; }
            set { this.features = value; }
        }

        [DataMember]
        public string FailedFeatures
        {
            get { return this.failedFeatures; }
            set { this.failedFeatures = value; }
        }

        [DataMember]
        public int Edges
        {
            get { return this.edges; }
            set { this.edges = value; }
        }

        [DataMember]
        public double[] MassProperties
        {
            // Returns the stored array itself, so a caller that changes its elements changes this
            // object's data.
            get { return this.massProperties; }
            set { this.massProperties = value; }
        }
    }
}
