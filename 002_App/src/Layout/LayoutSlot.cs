/*
 * Holds an index, an owning document node and a span; the setters are private, so the values can
 * only be given through the three-argument constructor.
 */
namespace Layout
{
public class LayoutSlot
{

public int GetIndex() {
            return index;
    }
        private void SetIndex(int value) {
            this.index = value;
        }
public DocumentModel.DocumentNode GetOwner() {
            return line;
    }
        private void SetOwner(DocumentModel.DocumentNode value) {
            this.line = value;
        }
private int index ;
 private DocumentModel.DocumentNode line ;

public int GetSpan() {
            return column;
    }
        private void SetSpan(int value) {
            this.column = value;
        }
		
    private int column;
 /// <summary>
 /// An empty slot: no owner, index and span 0.
 /// </summary>
 public LayoutSlot() { }

 /// <summary>
 /// The argument named line becomes the owner and column becomes the span.
 /// </summary>
 public LayoutSlot (int index, DocumentModel.DocumentNode line, int column) 
  { 
  SetIndex(index); 
  SetOwner(line); 
  SetSpan(column); 
  }
}
}
