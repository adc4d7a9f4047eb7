// TEMPORARY COMPILE SKELETON - each type here is replaced by its real implementation; delete entries as they land.
using System;
using System.Drawing;
using System.Windows.Forms;
using IxsaNix.Character;
namespace IxsaNix
{
}
