#include <oxstd.oxh>

class Test
{
    decl m_mX;
    Test();
    Print();
    ReturnMat();
};

Test::Test()
{
    m_mX = <1,2,3;4,5,6>;
}

Test::Print()
{
    println("m_mX", m_mX);
}

Test::ReturnMat()
{
    return m_mX;
}

main()
{
    decl test = new Test(); test.Print();
}
