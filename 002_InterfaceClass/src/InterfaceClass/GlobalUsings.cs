// The five section properties that SectionCalculation's shape methods return: A, y, I, W, i.
global using SectionPropertyElements = double[];
