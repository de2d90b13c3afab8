/*
 * Builds an index from a string: the string is split, pieces passing IsTermCandidate are folded
 * into DefaultIndex through AddWordToIndex, and other input types are rejected.
 */
using System;
using System.Linq;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology {

  public class StringIndexer : IndexerBase {

    public StringIndexer() { }

    public override IIndex Indicate(object source) {
      // A null source throws at GetType before this check.
      if (source.GetType() != typeof(string))
        throw new NotSupportedException("Type of object <" + source.GetType().ToString() + "> not supported in " + typeof(StringIndexer).ToString());

      IIndex aggregate = DefaultIndex;

      Split(source as string)
        .Where(IsTermCandidate)
        .Aggregate(aggregate, AddWordToIndex);

      return aggregate;
    }

  }

}
