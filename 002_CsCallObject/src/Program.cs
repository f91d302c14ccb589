using System;

namespace CsCallObject
{
    class Program
    {
        static void Main(string[] args)
        {
            IntPtr px;
            IntPtr py;
            IntPtr pret;
            int nMatr = 0;
            int nMatc = 0;
            int i;
            int row;
            int col;
            double[] mat;

            if (Ox.OxMainCmd("-r- class_test") <= 1)
            {
                Console.WriteLine("C#: Failed to start Ox program");
                return;
            }
            Console.WriteLine("C#: Ox program successfully started");

            // Allocate variables for passing data to Ox objects' member functions
            px = Ox.OxStoreCreate(1);
            py = Ox.OxStoreCreate(1);

            // Allocate a variaable to store the Ox object
            pret = Ox.OxStoreCreate(1);

            // Create an Ox object by calling the OxCreateObject() method of the Ox interface
            if (Ox.FOxCreateObject("Test", pret, IntPtr.Zero, 0) != 1)
            {
                Console.WriteLine("C#:Failed to create object\n");
                return;
            }
            Console.WriteLine("C#: Created an object of class Test\n");

            // Call a member function of the Ox object
            if (Ox.FOxCallBackMember(pret, "Print", py, IntPtr.Zero, 0) != 1)
            {
                Console.WriteLine("C#: Failed to call Test::Print");
                return;
            }

            // Call a member function of the Ox object with a return value
            Ox.FOxCallBackMember(pret, "ReturnMat", py, IntPtr.Zero, 0);
            // Only read the dimensions and data when the returned value has type 3; otherwise py
            // is not treated as a matrix.
            if (Ox.OxValHasType(py, 3) != 0)
            {
                nMatr = Ox.OxValGetMatr(py);
                nMatc = Ox.OxValGetMatc(py);
                Console.WriteLine("C#: Return value is a " + nMatr.ToString() + " x " + nMatc.ToString() + " matrix:");

                // Get the returned data into a C# array and print them each row separately
                mat = new double[nMatr * nMatc];
                // The buffer holds nMatr * nMatc values in one flat array, which the nested loop
                // below reads back row by row; e.g. a 2 x 3 matrix fills indices 0-2 for row 0 and
                // 3-5 for row 1.
                Ox.OxValGetVecr(py, mat);
                // i is the running flat index and is not reset per row, so it must start at zero
                // together with row.
                for (row = i = 0; row < nMatr; row++)
                {
                    Console.Write("C: ");
                    for (col = 0; col < nMatc; col++)
                    {
                        Console.Write(" " + mat[i].ToString());
                        i = i + 1;
                    }
                    Console.WriteLine("");
                }
            }
            else
            {
                Console.WriteLine("C#: Return value is not a matrix");
            }


            // Assign data to the object's data member
            Ox.OxValSetMatZero(px, 3, 3);
            Ox.FOxSetDataMember(pret, "m_mX", px);

            // Call the member function again to see whether m_mX was successfully modified
            Ox.FOxCallBackMember(pret, "Print", py, IntPtr.Zero, 0);

            // Delete allocated memory
            Ox.OxStoreDelete(px, 1);
            Ox.OxStoreDelete(py, 1);
            Ox.OxStoreDelete(pret, 1);
            Ox.OxRunExit();
            Ox.OxMainExit();

        }
    }
}
